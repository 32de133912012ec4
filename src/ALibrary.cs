using System.Collections;
using Models;
using UnityEngine;

/// <summary>
/// Base of the library panels LibraryController opens and closes. Start builds the categories;
/// the lock overlay shows whether the shown package or item still has to be bought.
/// </summary>
public abstract class ALibrary : MonoBehaviour
{
    public GameObject CloseZone;
    public UITweener LibraryFoldTweener;
    public LockScreenController LockScreen;

    protected bool IsBuildingCategories { get; set; }
    protected bool IsBuildingTemplates { get; set; }

    /// <summary>
    /// The shop item the unlock button offers.
    /// </summary>
    private ShopItemModel UnlockTarget;

    protected virtual void Start()
    {
        StartCoroutine(RegenerateCategories_IE());
    }

    protected abstract IEnumerator RegenerateCategories_IE();

    public abstract void RefreshCategory();

    /// <summary>
    /// Loads the package object "package" of the named package folder, e.g.
    /// Packages/FramePackages/Basic/package.
    /// </summary>
    public static T LoadPackage<T>(string path, string packageName) where T : Package
    {
        GameObject holder = AssetLoader.LoadAsset<GameObject>(path + packageName + "/" + Constants.PackageObjName);
        return holder != null ? holder.GetComponent<T>() : null;
    }

    protected AsyncOperation LoadPackageAsync<T>(string path, string packageName) where T : Object
    {
        return AssetLoader.LoadAssetAsync<T>(path + packageName + "/" + Constants.PackageObjName);
    }

    /// <summary>
    /// A package is sold as a decoration item of the shop.
    /// </summary>
    protected void doLockCheck(Package package)
    {
        doLockCheck(MonoSingleton<UserDataModel>.GetInstance.Shops.GetDekoInfo(package.ProductID));
    }

    protected void doLockCheck(ShopItemModel item)
    {
        UnlockTarget = item;
        LockScreen.SetDisplayMode(GetLockMode(item));
    }

    /// <summary>
    /// Not in the shop: Error; free: None; bought: Open; otherwise locked until bought.
    /// </summary>
    protected LockScreenController.LockMode GetLockMode(ShopItemModel item)
    {
        if (item == null)
        {
            return LockScreenController.LockMode.Error;
        }
        if (item.consume_num <= 0)
        {
            return LockScreenController.LockMode.None;
        }
        return item.buy_count > 0 ? LockScreenController.LockMode.Open : LockScreenController.LockMode.LockByIAP;
    }

    protected void SetTargetUnlockPackage(ModelInfos model)
    {
        UnlockTarget = MonoSingleton<UserDataModel>.GetInstance.Shops.GetCharacterInfo(model.ProductID);
    }

    /// <summary>
    /// Opens the scene's shop menu for the locked item and reads the lock again once it closes.
    /// </summary>
    public void OnClick_UnlockPackage()
    {
        StudioSceneUIController studioUI = FindObjectOfType<StudioSceneUIController>();
        if (studioUI != null)
        {
            studioUI.ShowShopMenu(UnlockTarget);
        }
        else
        {
            FindObjectOfType<CameraSceneUIController>().ShowDeviceMenu(UnlockTarget);
        }
        StartCoroutine(WaitToRefresh_IE());
    }

    private IEnumerator WaitToRefresh_IE()
    {
        while (SimpleSingleton<NavMenuManager>.GetInstance.IsShowing)
        {
            yield return 0;
        }
        RefreshCategory();
    }
}
