/*
 * Confirmation menu for one product: it shows the name, a yen-prefixed price and an icon, and on
 * Buy it hides itself and hands the product ID to the parent purchase menu.
 */
using UnityEngine;

public class NavMenuPurchaseConfirm : ANavMenu
{
    public ProductInfos Info { get; set; }

    public NavMenuPurchase ParentMenu;
    public UILabel ContentsLabel;
    public UISprite IconSprite;

    protected override void OnMenuBeginShow()
    {
        base.OnMenuBeginShow();

        string price = Info.ProductPrice;
        // Prefixes a yen sign unless the price already starts with the half-width or full-width
        // form; for example, 120 becomes ¥120, while ¥120 stays as it is.
        if(!Info.ProductPrice.StartsWith("¥") && !Info.ProductPrice.StartsWith("￥"))
        {
            price = "¥" + Info.ProductPrice;
        }

        ContentsLabel.text = string.Format(
            Localization.Get("MainScene_Button_PurchaseConfirmText"),
            Info.ProductName,
            price);

        // Three known product IDs get their own icons; any other ID falls back to icon_c_04.
        switch(Info.ProductID)
        {
            case "jp.co.replay.maruko.itemmedal0010":
                IconSprite.spriteName = "icon_c_01";
                break;

            case "jp.co.replay.maruko.itemmedal0030":
                IconSprite.spriteName = "icon_c_02";
                break;

            case "jp.co.replay.maruko.itemmedal0066":
                IconSprite.spriteName = "icon_c_03";
                break;

            default:
                IconSprite.spriteName = "icon_c_04";
                break;
        }
    }

    public void OnClickBuy()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.HideCurrentMenu(false);
        ParentMenu.OnBuy(Info.ProductID);
    }
}
