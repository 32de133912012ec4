/*
 * Walks the medal shop from the options page through the age question, the pack list, the confirm
 * menu and the billing answer. It then checks the item cell and the confirm menu on their own with
 * a hand-made product. BillingService.AnswersPaid is static, so the test that sets it restores it
 * in a finally block. Labels are read by object name through MainSceneTests.Text.
 */
using Models;
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void TheShopListsTheStoresPacksAndOnlyAPaidPurchaseAddsTheMedals()
    {
        MainSceneTests.BootToMain();
        TestGame.Tap("BtnOption");
        TestGame.Tap("BtnStore");
        // Answering twenty or over goes straight to the pack list, whose first pack shows 100 for
        // 120 yen.
        TestGame.Tap("BtnOver20");
        Assert.Equal(new[] { "100", "¥120" }, new[] { MainSceneTests.Text("TitleLabel"), MainSceneTests.Text("PriceLabel") });
        TestGame.Tap("ItemCell#2");
        // The second pack, 550 medals for 480 yen, is filled into the localized confirm text.
        Assert.Equal(string.Format(Localization.Get("MainScene_Button_PurchaseConfirmText"), "550 Medals", "¥480"), MainSceneTests.Text("ContentsLabel"));
        TestGame.Tap("BtnBuy");
        // By default billing does not answer paid, so the purchase fails and neither the total nor
        // the server's items change.
        Assert.Contains(Localization.Get("StudioShop_OnPurchaseFail"), TestGame.Screen);
        TestGame.Tap("BtnOK");
        Assert.Equal("0", MainSceneTests.Text("TotalMedalLabel"));
        Assert.Empty(MainSceneTests.ServerUser.Items);

        BillingService.AnswersPaid = true;
        try
        {
            TestGame.Tap("ItemCell#2");
            TestGame.Tap("BtnBuy");
        }
        finally
        {
            BillingService.AnswersPaid = false;
        }
        // A paid answer adds 550 charge medals, both on screen and on the server.
        Assert.Contains(Localization.Get("StudioShop_OnPurchaseComplete"), TestGame.Screen);
        Assert.Equal("550", MainSceneTests.Text("TotalMedalLabel"));
        Assert.Equal(550, MainSceneTests.ServerUser.Items[GameItem.Item_Charge_Currency]);
    }

    [Theory]
    [InlineData("BtnUnder16", PurchageAgeInfoModel.PurchaseAgeType.PurchaseAgeTypeLessThan16, "AgeConfirmAgainMenu")]
    [InlineData("Btn16To19", PurchageAgeInfoModel.PurchaseAgeType.PurchaseAgeTypeLessThan19, "AgeConfirmAgainMenu")]
    [InlineData("BtnOver20", PurchageAgeInfoModel.PurchaseAgeType.PurchaseAgeTypeMoreThan20, "PurchaseMenu")]
    public void TheAgeBandIsRecordedAndOnlyTwentyAndOverGoStraightToTheShop(string button, PurchageAgeInfoModel.PurchaseAgeType band, string menu)
    {
        MainSceneTests.BootToMain();
        // Set to -1 so no age band is recorded and the store asks for one.
        MonoSingleton<UserDataModel>.GetInstance.PurchageAgeInfo.age_type = (PurchageAgeInfoModel.PurchaseAgeType)(-1);
        TestGame.Tap("BtnOption");
        TestGame.Tap("BtnStore");
        TestGame.Tap(button);
        // Each answer is recorded. Under sixteen and sixteen to nineteen go to a second
        // confirmation, and the first age menu is closed in every case.
        Assert.Equal(band, MonoSingleton<UserDataModel>.GetInstance.PurchageAgeInfo.age_type);
        Assert.NotNull(Program.Find(menu));
        Assert.Null(Program.Find("AgeConfirmMenu"));
    }

    [Theory]
    [InlineData("¥120", "¥120")]
    [InlineData("￥120", "￥120")]
    public void AYenSignIsAddedOnlyToAPriceWithoutOne(string price, string shown)
    {
        Player.Reset();
        // Built by hand with fresh label and sprite objects, so no scene is needed.
        ProductInfos info = new ProductInfos { ProductID = "medal_100", ProductName = "100 Medals", ProductPrice = price };
        PurchaseItemCellIUI cell = new GameObject("ItemCell").AddComponent<PurchaseItemCellIUI>();
        cell.TitleLabel = new GameObject("TitleLabel").AddComponent<UILabel>();
        cell.PriceLabel = new GameObject("PriceLabel").AddComponent<UILabel>();
        cell.IconSprite = new GameObject("IconSprite").AddComponent<UISprite>();
        cell.Init(info);
        // The title shows 100 while the product name is "100 Medals". Both yen sign forms are kept
        // as they are, so neither gets a second sign.
        Assert.Equal(new[] { "100", shown }, new[] { cell.TitleLabel.text, cell.PriceLabel.text });

        NavMenuPurchaseConfirm confirm = new GameObject("PurchaseConfirmMenu").AddComponent<NavMenuPurchaseConfirm>();
        confirm.ContentsLabel = new GameObject("ContentsLabel").AddComponent<UILabel>();
        confirm.IconSprite = new GameObject("IconSprite").AddComponent<UISprite>();
        confirm.Info = info;
        // The confirm menu fills the localized text with the product name and the same price as
        // the cell.
        confirm.ShowMenu(NavMenuManager.AnimationInType.AnimationTypeNone, 5);
        Assert.Equal(string.Format(Localization.Get("MainScene_Button_PurchaseConfirmText"), "100 Medals", shown), confirm.ContentsLabel.text);
    }
}
