/*
 * Shows a purchase screen for a shop item and buys it through the network API. While enabled, the
 * menu listens for NetApiManager results. When it is shown, it fills in the current medal balance,
 * the balances before and after the purchase and the price, and it disables the buy button if the
 * balance is too low. A buy click opens a loading window and sends a shop/buy request. The result
 * handler passes on the consumed items, marks the item as bought and shows a success dialog whose
 * OK button hides every menu.
 */
using Models;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class NavMenuModelBuyTop : ANavMenu
{
    public NavMenuManager Parent;

    public UILabel MedalCountLabel;
    public UILabel MedalCountLabelFrom;
    public UILabel MedalCountLabelTo;
    public UILabel PriceLabel;

    public UIButton BuyButton;
    public UITexture PreviewModel;

    public ShopItemModel ShopInfo
    {
        get;
        set;
    }

    private void OnEnable()
    {
        // Because the handler is subscribed only while enabled, results that arrive while the menu
        // is disabled are not handled here.
        MonoSingleton<NetApiManager>.GetInstance.ApiResultEvent += this.OnApiResult;
    }

    private void OnDisable()
    {
        MonoSingleton<NetApiManager>.GetInstance.ApiResultEvent -= this.OnApiResult;
    }
    
    protected override void OnMenuBeginShow()
    {
        base.OnMenuBeginShow();

        MedalCountLabel.text = MonoSingleton<UserDataModel>.GetInstance.userItems.GetCurrency().ToString();
        MedalCountLabelFrom.text = MonoSingleton<UserDataModel>.GetInstance.userItems.GetCurrency().ToString();
        // The balance after purchase. With 50 medals and a price of 80 it shows -30, and the check
        // below then disables the button.
        MedalCountLabelTo.text = (MonoSingleton<UserDataModel>.GetInstance.userItems.GetCurrency() - ShopInfo.consume_num).ToString();

        PriceLabel.text = ShopInfo.consume_num.ToString();

        // A balance exactly equal to the price still allows buying.
        if (MonoSingleton<UserDataModel>.GetInstance.userItems.GetCurrency() < ShopInfo.consume_num)
        {
            BuyButton.isEnabled = false;
        }
        else
        {
            BuyButton.isEnabled = true;
        }
    }

    public void OnClickBuyButton()
    {
        // Items priced at zero or less send no request.
        if (ShopInfo.consume_num <= 0)
        {
            return;
        }

        // An item that is already bought (buy_count above 0) sends no request either.
        if (0 < ShopInfo.buy_count)
        {
            return;
        }

        SendPurchaseInfo();
    }

    public void OnClickOKButton()
    {
        Parent.HideAllMenu(false);
    }

    public void OnClickMedalAddButton()
    {
    }

    /// <summary>
    /// 商品購入のAPIリクエストを実行
    /// </summary>
    private void SendPurchaseInfo()
    {
        DialogManager.OpenLoadingWindow();

        Hashtable param = new Hashtable();
        param.Add("shop_id", ShopInfo.shop_id);
        // Each request buys exactly one unit.
        param.Add("num", 1);
        MonoSingleton<NetApiManager>.GetInstance.StartApi("shop/buy", param, false);
    }

    /// <summary>
    /// APIリクエスト結果のハンドリング
    /// </summary>
    /// <param name="url">リクエストURL</param>
    /// <param name="result">成功したかどうか</param>
    /// <param name="data">成功した時に返ってきたレスポンスデータ</param>
    /// <param name="requestData">リクエスト時に送ったデータ</param>
    private void OnApiResult(string url, int result, object data, Hashtable requestData)
    {
        // Only shop/buy results are handled; any other URL returns before the loading window is
        // closed.
        if (!url.Equals("shop/buy"))
        {
            return;
        }

        DialogManager.CloseLoadingWindow();

        // リクエスト失敗の場合
        if (result != 0)
        {
            // エラーメッセージを表示する
            DialogManager.OpenOKDialogWindow(Localization.Get("AssetBundle_NetError"), null, string.Empty);
            return;
        }
            
        // URLからリクエスト結果データのクラスを生成する
        switch (url)
        {
            case "shop/buy":
                ShopResult shopResult = new ShopResult();
                shopResult.LoadData((Hashtable)data);

                // Passes the server-reported consumed items to the local user item data.
                MonoSingleton<UserDataModel>.GetInstance.userItems.UseData(shopResult.consume_item, true);

                // Marking the item as bought makes later buy clicks return early.
                ShopInfo.buy_count = 1;

                // OK on the success dialog runs OnClickOKButton, which hides all menus.
                DialogManager.OpenOKDialogWindow(
                    Localization.Get("StudioShop_OnPurchaseComplete"),
                    OnClickOKButton,
                    Localization.Get("DialogWindow_Title_GenericSuccess")
                );
                break;
        }
    }
}
