/*
 * Opens the camera scene's shop and purchase menus through the shared NavMenuManager. Any data a
 * menu needs is assigned to that menu's field just before it is shown. The device menu and the
 * purchase confirmation open as scale-in modals. The first age check is pushed onto the stack,
 * while the second age check and the purchase menu replace the current menu.
 */
using UnityEngine;

public class CameraSceneUIController : MonoBehaviour
{
    public NavMenuModelBuyTop DeviceMenu;
    public ANavMenu AgeConfirmMenu;
    public ANavMenu AgeConfirmAgainMenu;
    public ANavMenu PurchaseMenu;
    public NavMenuPurchaseConfirm PurchaseConfirmMenu;

    public void ShowDeviceMenu(Models.ShopItemModel data)
    {
        DeviceMenu.ShopInfo = data;
        SimpleSingleton<NavMenuManager>.GetInstance.ShowModalMenu(DeviceMenu, NavMenuManager.AnimationInType.AnimationTypeScaleIn, false);
    }

    public void SetShowPreviewModel(Texture texture)
    {
        // Only swaps the texture on the device menu's preview widget; the menu is not reopened.
        DeviceMenu.PreviewModel.mainTexture = texture;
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
