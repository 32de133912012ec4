/*
 * Holds shop entries grouped by kind and finds the entry that sells a given character or
 * decoration. LoadAPIData rebuilds the grouping from server Hashtables, and LoadDummyData adds two
 * sample character entries only when nothing is loaded. Both lookups search a single kind's list
 * by the first good's object_id.
 */
using System.Collections;
using Models;
using System.Collections.Generic;


public class ShopContainer
{
    public enum ShopKind
    {
        ShopKindCharacter = 3,  // キャラクター
        ShopKindDeko = 4        // キャラデコ
    }

    /// <summary>
    /// Keyed by ShopItemModel.kind, with each list in load order; that order decides which entry a
    /// lookup returns when two share an id.
    /// </summary>
    public Dictionary<int, List<ShopItemModel>> Items = new Dictionary<int, List<ShopItemModel>>();

    public ShopContainer()
    {
    }

    public void LoadAPIData(ArrayList data)
    {
        // Everything from a previous load is dropped, dummy data included, so a kind absent from
        // the new data has no key afterwards.
        Items.Clear();

        foreach (Hashtable hashTable in data)
        {
            ShopItemModel model = new ShopItemModel();
            model.LoadData(hashTable);

            if (!Items.ContainsKey(model.kind))
            {
                Items.Add(model.kind, new List<ShopItemModel>());
            }

            Items[model.kind].Add(model);
        }
    }

    public void LoadDummyData()
    {
        // Any existing kind, even decorations only, skips the samples; this also keeps
        // Dictionary.Add from meeting an existing character key.
        if (Items.Count > 0)
        {
            return;
        }

        Items.Add((int)ShopKind.ShopKindCharacter, new List<ShopItemModel>());

        ShopItemModel model1 = new ShopItemModel();
        model1.shop_id = 1;
        model1.kind = (int)ShopKind.ShopKindCharacter;
        model1.name = "まる子";
        model1.description = string.Empty;
        model1.consume_type = 1;
        model1.consume_item_id = "I9000001";
        model1.consume_item_name = "有料コイン";
        model1.consume_num = 0;
        model1.discount_count = 0;
        model1.discount_consume_num = 0;
        model1.limit = 1;
        model1.limit_term = 0;
        model1.buy_count = 0;

        model1.shop_goods = new List<ShopGoodsModel>();
        ShopGoodsModel goodsModel1 = new ShopGoodsModel();
        goodsModel1.object_id = "C0000001";
        goodsModel1.name = "まる子";
        goodsModel1.description = "まる子";
        goodsModel1.num = 1;
        model1.shop_goods.Add(goodsModel1);

        Items[(int)ShopKind.ShopKindCharacter].Add(model1);

        ShopItemModel model2 = new ShopItemModel();
        model2.shop_id = 2;
        model2.kind = (int)ShopKind.ShopKindCharacter;
        model2.name = "お姉ちゃん";
        model2.description = string.Empty;
        model2.consume_type = 1;
        model2.consume_item_id = "I9000001";
        model2.consume_item_name = "有料コイン";
        // Unlike the first sample, which costs 0 with buy_count 0, this one costs 15 and already
        // has buy_count 1.
        model2.consume_num = 15;
        model2.discount_count = 0;
        model2.discount_consume_num = 0;
        model2.limit = 1;
        model2.limit_term = 0;
        model2.buy_count = 1;

        model2.shop_goods = new List<ShopGoodsModel>();
        ShopGoodsModel goodsModel2 = new ShopGoodsModel();
        goodsModel2.object_id = "C0000002";
        goodsModel2.name = "お姉ちゃん";
        goodsModel2.description = "お姉ちゃん";
        goodsModel2.num = 1;
        model2.shop_goods.Add(goodsModel2);

        Items[(int)ShopKind.ShopKindCharacter].Add(model2);
    }

    public ShopItemModel GetCharacterInfo(string characterid)
    {
        if(!Items.ContainsKey((int)ShopKind.ShopKindCharacter)){
            return null;
        }

        // Null when no character list exists or no entry's first good matches; after LoadDummyData
        // alone, "C0000002" finds the entry with shop_id 2.
        return Items [(int)ShopKind.ShopKindCharacter].Find (x => x.shop_goods.Count > 0 && (x.shop_goods[0].object_id == characterid));
    }

    public ShopItemModel GetDekoInfo(string dekoid)
    {
        if(!Items.ContainsKey((int)ShopKind.ShopKindDeko)){
            return null;
        }

        // Same search over the decoration list, which LoadDummyData never fills, so results here
        // need LoadAPIData.
        return Items[(int)ShopKind.ShopKindDeko].Find(x => x.shop_goods.Count > 0 && (x.shop_goods[0].object_id == dekoid));
    }
}
