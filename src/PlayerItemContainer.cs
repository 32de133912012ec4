using System.Collections;
using System.Collections.Generic;
using Models;

/// <summary>
/// The items the player owns, one entry per item_id; the medals are the currency items of
/// GameItem.
/// </summary>
public class PlayerItemContainer
{
    public List<PlayerItemModel> Items = new List<PlayerItemModel>();

    public void LoadAPIData(ArrayList data)
    {
        Items.Clear();
        ReplaceData(data);
    }

    /// <summary>
    /// Each entry of the server's list replaces the held entry with the same item_id.
    /// </summary>
    public void ReplaceData(ArrayList data)
    {
        foreach (Hashtable hashTable in data)
        {
            PlayerItemModel model = new PlayerItemModel();
            model.LoadData(hashTable);

            Items.RemoveAll(x => x.item_id == model.item_id);
            Items.Add(model);
        }
    }

    /// <summary>
    /// Applies what a shop purchase paid: consumed items are taken off, otherwise added.
    /// </summary>
    public void UseData(ShopConsumeItem item, bool isConsume)
    {
        PlayerItemModel model = Items.Find(x => x.item_id == item.item_id);
        if (model != null)
        {
            model.num += isConsume ? -item.num : item.num;
        }
    }

    /// <summary>
    /// All medals: charge and free.
    /// </summary>
    public int GetCurrency()
    {
        return GetChargeCurrency() + GetFreeCurrency();
    }

    public int GetChargeCurrency()
    {
        return GetNum(GameItem.Item_Charge_Currency);
    }

    public int GetFreeCurrency()
    {
        return GetNum(GameItem.Item_Free_Currency);
    }

    private int GetNum(string itemId)
    {
        PlayerItemModel model = Items.Find(x => x.item_id == itemId);
        return model != null ? model.num : 0;
    }
}
