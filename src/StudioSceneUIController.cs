/*
 * Shows the studio's shop, age check and purchase menus through the NavMenuManager singleton,
 * using the menus assigned in the Inspector. The shop and purchase confirm menus get their data
 * first and then open as scale-in modals. The first age menu is pushed, while the second age menu
 * and the purchase menu replace the current menu, sliding in from the right.
 */
using UnityEngine;

/// <summary>
/// Opens the shop and age menus for the studio scene through the shared menu manager.
/// </summary>
public class StudioSceneUIController : MonoBehaviour
{
    public NavMenuModelBuyTop ShopMenu;
    public ANavMenu AgeConfirmMenu;
    public ANavMenu AgeConfirmAgainMenu;
    public ANavMenu PurchaseMenu;
    public NavMenuPurchaseConfirm PurchaseConfirmMenu;

    public void ShowShopMenu(Models.ShopItemModel item)
    {
        ShopMenu.ShopInfo = item;
        SimpleSingleton<NavMenuManager>.GetInstance.ShowModalMenu(ShopMenu, NavMenuManager.AnimationInType.AnimationTypeScaleIn, false);
    }

    public void ShowAgeConfirmMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.PushNavMenu(AgeConfirmMenu, NavMenuManager.AnimationInType.AnimationTypeSlideRightIn, false);
    }

    public void ShowAgeConfirmAgainMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.ReplaceNavMenu(AgeConfirmAgainMenu, NavMenuManager.AnimationInType.AnimationTypeSlideRightIn, false);
    }

    public void ShowPurchaseMenu()
    {
        SimpleSingleton<NavMenuManager>.GetInstance.ReplaceNavMenu(PurchaseMenu, NavMenuManager.AnimationInType.AnimationTypeSlideRightIn, false);
    }

    public void ShowPurchaseConfirmMenu(ProductInfos info)
    {
        PurchaseConfirmMenu.Info = info;
        SimpleSingleton<NavMenuManager>.GetInstance.ShowModalMenu(PurchaseConfirmMenu, NavMenuManager.AnimationInType.AnimationTypeScaleIn, false);
    }
}
