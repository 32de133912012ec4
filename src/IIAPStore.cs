/*
 * Contract for an in-app purchase store, whose results for billing support, product lists and
 * purchases arrive through the events rather than as return values.
 */
using System;
using System.Collections.Generic;

public interface IIAPStore
{
    event System.Action<bool> OnReceivedBillingSupport;
    event System.Action<System.Collections.Generic.List<ProductInfos>> OnReceivedProductListSuccess;
    event System.Action OnReceivedProductListFail;

    event System.Action<ProductInfos> OnPurchaseSuccess;
    event System.Action OnPurchaseFail;

    void InitConnection();
    void GetProductData();
    void PurchaseProduct(string productId);
}
