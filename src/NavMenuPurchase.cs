/*
 * Store menu that fetches the product list from the IAP store, draws a cell for each product and
 * runs purchases. A cell click opens a confirm menu through whichever scene controller is present,
 * and the confirm menu calls OnBuy, which starts the store purchase. A successful store purchase
 * is forwarded to the store/buy API, whose result replaces the user's items and updates the medal
 * total. IsLoading is set when a fetch or purchase starts and is cleared by the fetch callbacks, a
 * purchase failure or a successful store/buy result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NavMenuPurchase : ANavMenu
{
    public UILabel TotalMedalLabel;
    /// <summary>
    /// Null until the first successful fetch.
    /// </summary>
    public List<ProductInfos> Products;

    public UIGrid ItemParent;
    private GameObject ItemPrefab;
    /// <summary>
    /// Pool of cell objects reused across DrawList calls, in product order.
    /// </summary>
    private List<GameObject> ObjList = new List<GameObject>();


    /// <summary>
    /// Product of the current purchase, reused when a store/check result allows the purchase to go
    /// ahead.
    /// </summary>
    private string currentProductID = string.Empty;

    #region lifecycle

    public bool IsLoading { get; private set; }

    void OnEnable()
    {
        // Handlers are added on enable and removed on disable; removal works with newly built
        // delegates because delegates compare equal by target and method.
        IAPStore iap = SimpleSingleton<IAPStore>.GetInstance;
        iap.OnPurchaseFail += new System.Action(OnPurchaseFail_Callback);
        iap.OnPurchaseSuccess += new System.Action<ProductInfos>(OnPurchaseSuccess_Callback);
        iap.OnReceivedProductListFail += new System.Action(OnReceivedProductListFail_Callback);
        iap.OnReceivedProductListSuccess += new System.Action<List<ProductInfos>>(OnReceivedProductListSuccess_Callback);

        NetApiManager api = MonoSingleton<NetApiManager>.GetInstance;
        api.ApiResultEvent += new Action<string, int, object, Hashtable>(OnApiResult);
    }
    void OnDisable()
    {
        IAPStore iap = SimpleSingleton<IAPStore>.GetInstance;
        iap.OnPurchaseFail -= new System.Action(OnPurchaseFail_Callback);
        iap.OnPurchaseSuccess -= new System.Action<ProductInfos>(OnPurchaseSuccess_Callback);
        iap.OnReceivedProductListFail -= new System.Action(OnReceivedProductListFail_Callback);
        iap.OnReceivedProductListSuccess -= new System.Action<List<ProductInfos>>(OnReceivedProductListSuccess_Callback);

        NetApiManager api = MonoSingleton<NetApiManager>.GetInstance;
        api.ApiResultEvent -= new Action<string, int, object, Hashtable>(OnApiResult);
    }

    protected override void Awake()
    {
        base.Awake();

        IsLoading = false;
    }

    protected override void OnMenuBeginShow()
    {
        base.OnMenuBeginShow();

        TotalMedalLabel.text = MonoSingleton<UserDataModel>.GetInstance.userItems.GetCurrency().ToString();

        LoadProducts();
    }

    #endregion

    private void LoadProducts()
    {
        IAPStore iap = SimpleSingleton<IAPStore>.GetInstance;
        // Without billing support nothing is fetched or drawn.
        if (iap.IsBillingSupported)
        {
            // Only a first fetch runs; once Products is set, showing the menu again neither
            // refetches nor redraws.
            if (Products == null)
            {
                DialogManager.OpenLoadingWindow();
                IsLoading = true;

                iap.GetProductData();
            }
        }
    }

    private void OnReceivedProductListFail_Callback()
    {
        IsLoading = false;

        DialogManager.CloseLoadingWindow();
        DialogManager.OpenOKDialogWindow(
                Localization.Get("AssetBundle_NetError"),
                null,
                string.Empty);
    }
    private void OnReceivedProductListSuccess_Callback(List<ProductInfos> products)
    {
        IsLoading = false;
        DialogManager.CloseLoadingWindow();

        // Caching the list here is what makes later showings skip the fetch.
        Products = products;
        DrawList();
    }

    private void DrawList()
    {
        if(Products == null)
        {
            return;
        }

        // The prefab is loaded on every draw, but only new cells use it.
        ItemPrefab = AssetLoader.LoadAsset<GameObject>("Prefabs/UI/ItemCell");

        int i = 0;

        foreach (ProductInfos Info in Products)
        {
            GameObject subObj = null;

            // Pooled objects are reactivated, and new ones subscribe HandleOnPurchaseEvent once,
            // when created, so reuse does not add duplicate handlers.
            if (i < ObjList.Count)
            {
                subObj = ObjList[i];
                subObj.SetActive(true);
            }
            else
            {
                subObj = NGUITools.AddChild(ItemParent.gameObject, ItemPrefab);

                subObj.GetComponent<PurchaseItemCellIUI>().OnClickItem += HandleOnPurchaseEvent;


                ObjList.Add(subObj);
            }

            // Scale is reset to one for reused and new cells alike before binding.
            subObj.transform.localScale = Vector3.one;

            subObj.GetComponent<PurchaseItemCellIUI>().Init(Info);

            i++;
        }

        // Hides pooled cells beyond the product count; for example, 4 pooled cells and 3 products
        // hides index 3.
        for (int j = i; j < ObjList.Count; j++)
        {
            ObjList[j].SetActive(false);
        }

        ItemParent.Reposition();
    }

    private void HandleOnPurchaseEvent(ProductInfos obj)
    {
        // Tries the main, camera and studio scene controllers in that order and uses the first one
        // found; if none is present the click does nothing.
        MainSceneUIController controller = GameObject.FindObjectOfType<MainSceneUIController>();
        if(controller != null)
        {
            controller.ShowPurchaseConfirmMenu(obj);
            return;
        }

        CameraSceneUIController controller1 = GameObject.FindObjectOfType<CameraSceneUIController>();
        if (controller1 != null)
        {
            controller1.ShowPurchaseConfirmMenu(obj);
            return;
        }

        StudioSceneUIController controller2 = GameObject.FindObjectOfType<StudioSceneUIController>();
        if (controller2 != null)
        {
            controller2.ShowPurchaseConfirmMenu(obj);
            return;
        }
    }

    private void OnBuy()
    {
        DialogManager.OpenLoadingWindow();
        IsLoading = true;

        SimpleSingleton<IAPStore>.GetInstance.PurchaseProduct(currentProductID);
    }

    public void OnBuy(string productid)
    {
        // The ID is stored first so a later store/check result can repeat the purchase for the
        // same product.
        currentProductID = productid;
        
        DialogManager.OpenLoadingWindow();
        IsLoading = true;

        IAPStore iap = SimpleSingleton<IAPStore>.GetInstance;
        iap.PurchaseProduct(currentProductID);
    }

    private void OnPurchaseFail_Callback()
    {
        IsLoading = false;

        DialogManager.CloseLoadingWindow();
        DialogManager.OpenOKDialogWindow(
                Localization.Get("StudioShop_OnPurchaseFail"),
                null,
                string.Empty);
    }
    /// <summary>
    /// The loading window stays open until the store/buy result closes it in OnApiResult.
    /// </summary>
    private void OnPurchaseSuccess_Callback(ProductInfos info)
    {
        SendPurchaseInfo(info);
    }


    /// <summary>
    /// Passes the store's signature and original JSON, the product ID and the price to store/buy.
    /// </summary>
    private void SendPurchaseInfo(ProductInfos info)
    {
        Hashtable hash = new Hashtable();
        hash.Add("signature", info.Android_Signature);
        hash.Add("origin_json", info.Android_OriginJSON);
        hash.Add("product_id", info.ProductID);
        hash.Add("price", info.ProductPrice);

        NetApiManager api = MonoSingleton<NetApiManager>.GetInstance;
        api.StartApi("store/buy", hash, false);
    }





    private void OnApiResult(string url, int result, object data, Hashtable requestData)
    {
        // Only store/buy and store/check results are handled; other endpoints on the shared event
        // are ignored.
        if (!url.Equals("store/buy") && !url.Equals("store/check"))
        {
            return;
        }

        DialogManager.CloseLoadingWindow();

        // Any nonzero result shows the network error dialog and stops.
        if (result != 0)
        {
            DialogManager.OpenOKDialogWindow(
                Localization.Get("AssetBundle_NetError"),
                null,
                string.Empty);
            return;
        }

        switch (url)
        {
            case "store/buy":
                // The response is an ArrayList that replaces the user's item data as a whole
                // before the medal total is redrawn.
                MonoSingleton<UserDataModel>.GetInstance.userItems.ReplaceData((System.Collections.ArrayList)data);

                IsLoading = false;

                TotalMedalLabel.text = MonoSingleton<UserDataModel>.GetInstance.userItems.GetCurrency().ToString();

                DialogManager.OpenOKDialogWindow(
                    Localization.Get("StudioShop_OnPurchaseComplete"),
                    null,
                    string.Empty);
                break;

            case "store/check":
                // A true check starts the store purchase again for currentProductID; false shows
                // the overflow message instead.
                bool check = (bool)((Hashtable)data)["check"];
                if(check)
                {
                    SimpleSingleton<IAPStore>.GetInstance.PurchaseProduct(currentProductID);
                }
                else
                {
                    DialogManager.OpenOKDialogWindow(
                    Localization.Get("StudioShop_OnPurchaseOverflow"),
                    null,
                    string.Empty);
                }
                break;

            default:
                break;

        }
    }
}
