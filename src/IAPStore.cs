/*
 * Puts BillingService behind the IIAPStore events. InitConnection and GetProductData raise their
 * events at once from BillingService data. PurchaseProduct instead hands callbacks to
 * BillingService, and its outcome comes later through OnPaid or OnFailed. Every event is raised
 * only when it has a subscriber.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// In-app purchases through the store's billing service; every answer comes back as an event.
/// </summary>
public class IAPStore : SimpleSingleton<IAPStore>, IIAPStore
{
    public event Action<bool> OnReceivedBillingSupport;
    public event Action<List<ProductInfos>> OnReceivedProductListSuccess;
    public event Action OnReceivedProductListFail;
    public event Action<ProductInfos> OnPurchaseSuccess;
    public event Action OnPurchaseFail;

    public bool IsBillingSupported
    {
        get { return BillingService.IsSupported; }
    }

    public void InitConnection()
    {
        if (OnReceivedBillingSupport != null)
        {
            OnReceivedBillingSupport(IsBillingSupported);
        }
    }

    public void GetProductData()
    {
        if (OnReceivedProductListSuccess != null)
        {
            // Converts every product from BillingService.GetProducts into a new list with
            // ToProductInfos.
            OnReceivedProductListSuccess(BillingService.GetProducts().ConvertAll(ToProductInfos));
        }
    }

    public void PurchaseProduct(string productId)
    {
        BillingService.Purchase(productId, OnPaid, OnFailed);
    }

    private void OnPaid(BillingProduct product)
    {
        if (OnPurchaseSuccess != null)
        {
            OnPurchaseSuccess(ToProductInfos(product));
        }
    }

    private void OnFailed()
    {
        if (OnPurchaseFail != null)
        {
            OnPurchaseFail();
        }
    }

    /// <summary>
    /// Copies five fields: Title becomes ProductName, and the original JSON and signature go to the
    /// Android_ fields.
    /// </summary>
    private static ProductInfos ToProductInfos(BillingProduct product)
    {
        ProductInfos info = new ProductInfos();
        info.ProductID = product.ProductId;
        info.ProductName = product.Title;
        info.ProductPrice = product.Price;
        info.Android_OriginJSON = product.OriginalJson;
        info.Android_Signature = product.Signature;
        return info;
    }
}
