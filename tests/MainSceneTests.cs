/*
 * Plays the main scene end to end against the in-process test server, and checks model classes
 * directly. BootToMain starts the game on a data folder, a fresh temporary one for a new install,
 * and closes the news pop-ups shown at start. Text reads a label found by object name, and
 * ServerUser finds the server record for the uuid stored in PlayerPrefs. Tests that change
 * server-wide settings such as maintenance or the version restore them in a finally block, because
 * the server outlives a single test.
 */
using System;
using System.Collections;
using System.IO;
using HTTP;
using Models;
using UnityEngine;
using Xunit;

public class MainSceneTests
{
    private static UserDataModel User
    {
        get { return MonoSingleton<UserDataModel>.GetInstance; }
    }

    /// <summary>
    /// Boots into MainScene (a new install unless data is given) and closes the pop-up news.
    /// </summary>
    public static string BootToMain(string data = null)
    {
        // Returning the folder lets a test boot the same install again and see what it saved.
        data = data ?? Directory.CreateTempSubdirectory("game").FullName;
        TestGame.Boot(data);
        // Closes at most five pop-ups, so a pop-up that never goes away cannot hang the boot.
        for (int i = 0; i < 5 && Program.Find("NewsPopMenu") != null; i++)
        {
            TestGame.Tap("BtnNewsPopClose");
        }
        return data;
    }

    public static GameServer.User ServerUser
    {
        // Reads the uuid afresh each time, so after switching installs it follows the current
        // account. It looks up an empty uuid when no account is stored.
        get { return TestGame.Server.FindUser(PlayerPrefs.GetString("uuid", "")); }
    }

    public static string Text(string name)
    {
        // Throws if no active object has this name or the object has no label.
        return Program.Find(name).GetComponent<UILabel>().text;
    }

    [Fact]
    public void MaintenanceShowsItsPeriodAndMessageAndPingsUntilItIsOverButLetsAnAdminThrough()
    {
        string data = BootToMain();
        string uuid = PlayerPrefs.GetString("uuid", "");
        // Turned on after the first boot, so the install already has an account when the top scene
        // asks the server.
        TestGame.Server.Maintenance = true;
        try
        {
            TestGame.Load(Constants.Scene_Top);
            Assert.Equal(Constants.Scene_Maintenance, Application.loadedLevelName);
            Assert.Equal(TestGame.Server.MaintenanceMessage, Text("MessageLabel"));
            Assert.Contains(TestGame.Server.MaintenanceEnd.ToString("MM月dd日HH時mm分"), Text("TimeLabel"));
            TestGame.Server.Maintenance = false;
            // Ending maintenance on the server is not noticed at once. After 1,500 frames the
            // scene is still the maintenance one, and the top scene must come back within 18,000
            // frames.
            Player.Frames(30 * 50);
            Assert.Equal(Constants.Scene_Maintenance, Application.loadedLevelName);
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == Constants.Scene_Top, 30 * 600));
            TestGame.Settle();
            Assert.Equal(Constants.Scene_Main, Application.loadedLevelName);

            TestGame.Server.Maintenance = true;
            TestGame.Server.FindUser(uuid).IsAdmin = true;
            // With maintenance back on, the admin flag on the server record is expected to let
            // this boot through.
            TestGame.Boot(data);
        }
        finally
        {
            TestGame.Server.Maintenance = false;
        }
    }

    [Fact]
    public void ANewerServerVersionIsRecordedAndSendsTheGameBackToTheTop()
    {
        BootToMain();
        TestGame.Tap("BtnDevice");
        TestGame.Tap("BtnMigrationCode");
        // A version above the client's is answered on the next request, and the create-code call
        // is simply a request whose answer gets read.
        TestGame.Server.Version = "0.0.27";
        try
        {
            // Sent as a message rather than tapped, then the test waits up to 3,000 frames for the
            // switch to the top scene.
            Program.Find("BtnCreate").SendMessage("OnClick");
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == Constants.Scene_Top, 3000));
            Assert.True(User.CurrentVersionInfo.HasNewVersion);
            Assert.Equal("0.0.27", User.CurrentVersionInfo.new_version);
        }
        finally
        {
            TestGame.Server.Version = "0.0.26";
        }
    }

    [Fact]
    public void PopUpNewsComesOneAfterAnotherAndReadingClearsTheNewMarksAndTheBadge()
    {
        // A plain boot leaves the pop-ups open, unlike BootToMain.
        TestGame.Boot();
        Assert.Equal("Welcome", Text("TitleLabel"));
        Assert.Equal("2", Text("BadgeNum"));
        TestGame.Tap("BtnNewsPopClose");
        Assert.Equal("New stamps", Text("TitleLabel"));
        Assert.NotNull(Program.Find("Banner").GetComponent<UITexture>().mainTexture);
        TestGame.Tap("Banner");
        Assert.Equal("http://gameapi.example/images/banner/banner01.png", Application.LastOpenedURL);
        // Ticking this before closing the last pop-up makes the news model report that pop-ups
        // should no longer be shown.
        TestGame.Tap("DontShowToggle");
        TestGame.Tap("BtnNewsPopClose");
        Assert.Null(Program.Find("NewsPopMenu"));
        Assert.False(User.NewsNotShowInfo.CheckIsShow());

        TestGame.Tap("BtnNews");
        NavMenuNewsList list = (NavMenuNewsList)UnityEngine.Object.FindObjectOfType<MainSceneUIController>().NewsListMenu;
        bool[] marks = new bool[3];
        int n = 0;
        // Cells are read in child order, so marks follows list order. Only the third item still
        // counts as new after the two pop-ups were read.
        foreach (Transform cell in list.CellParent.transform)
        {
            marks[n++] = cell.GetComponent<NewsCellUI>().NewMark.gameObject.activeSelf;
        }
        Assert.Equal(new[] { false, false, true }, marks);
        TestGame.Tap("NewsCell#3");
        Assert.Equal("A short maintenance is planned next week.", Text("NewsText"));
        // Reading the last unread item removes the badge object altogether.
        Assert.Null(Program.Find("Badge"));
    }

    [Fact]
    public void EachHelpButtonShowsItsTextFromBoot()
    {
        BootToMain();
        TestGame.Tap("BtnHelp");
        // The four arrays are parallel: index i pairs a system text loaded at boot with its button
        // and the title its page must show.
        SystemTextModel[] texts = { User.sysTexts.terms_of_service, User.sysTexts.privacy_policy, User.sysTexts.specified_commercial_transactions, User.sysTexts.fund_settlement_method };
        string[] buttons = { "BtnTerms", "BtnPrivacy", "BtnCommercialLaw", "BtnFundSettlement" };
        string[] titles = { "Terms of Service", "Privacy Policy", "Specified Commercial Transactions Act", "Payment Services Act" };
        for (int i = 0; i < buttons.Length; i++)
        {
            TestGame.Tap(buttons[i]);
            Assert.Equal(titles[i], Text("TitleLabel"));
            Assert.NotEmpty(texts[i].text);
            Assert.Equal(texts[i].text, Text("TextLabel"));
            TestGame.Tap("BtnTextBack");
        }
    }

    [Fact]
    public void OptionsShowTheThreeBalancesAndTheSwitchesSetTheVolumes()
    {
        string data = BootToMain();
        // Set on the server only; the options page shows these after the next boot, which reloads
        // the items.
        ServerUser.Items[GameItem.Item_Charge_Currency] = 1200;
        ServerUser.Items[GameItem.Item_Free_Currency] = 34;
        TestGame.Tap("BtnOption");
        // The first tap on each switch turns its volume from 1 to 0, and each switch touches only
        // its own volume.
        TestGame.Tap("BGMSwitch");
        Assert.Equal(0f, MonoSingleton<GameSetting>.GetInstance.BGMVolume);
        Assert.Equal(1f, MonoSingleton<GameSetting>.GetInstance.SEVolume);
        TestGame.Tap("SESwitch");
        Assert.Equal(0f, MonoSingleton<GameSetting>.GetInstance.SEVolume);

        // Booting the same folder again checks that the volumes were saved, so the sound player
        // starts muted.
        BootToMain(data);
        Assert.Equal(0f, UnityEngine.Object.FindObjectOfType<SoundMaster>().GetComponent<AudioSource>().volume);
        TestGame.Tap("BtnOption");
        // The total is charge plus free, 1,200 + 34 = 1,234, shown with a thousands separator.
        Assert.Equal(new[] { "1,234", "1,200", "34" }, new[] { Text("TotalMedal"), Text("PurchaseMedal"), Text("BonusMedal") });
    }

    [Fact]
    public void RepairAsksFirstThenLogsInAgainThroughTheTopScene()
    {
        BootToMain();
        string session = User.userAccount.session;
        TestGame.Tap("BtnDevice");
        TestGame.Tap("BtnRepair");
        // Declining must leave the current login untouched.
        TestGame.Tap("BtnNo");
        Assert.Equal(session, User.userAccount.session);
        TestGame.Tap("BtnRepair");
        // Confirming logs in again and ends back in the main scene with a new session.
        TestGame.Tap("BtnYes");
        Assert.Equal(Constants.Scene_Main, Application.loadedLevelName);
        Assert.True(User.userAccount.isLogin());
        Assert.NotEqual(session, User.userAccount.session);
    }

    [Fact]
    public void AMigrationCodeIsIssuedKeptCopiedAndReset()
    {
        BootToMain();
        TestGame.Tap("BtnDevice");
        TestGame.Tap("BtnMigrationCode");
        TestGame.Tap("BtnCreate");
        string code = Text("CodeLabel");
        Assert.NotEmpty(code);
        Assert.Equal(ServerUser.MigrationCode, code);
        // The issued code is the same in the label, the server record and PlayerPrefs.
        Assert.Equal(code, PlayerPrefs.GetString("MIGRATION_KEY", ""));
        TestGame.Tap("BtnCopy");
        Assert.Equal(code, AndroidJavaObject.ClipboardText);
        TestGame.Tap("BtnOK");
        TestGame.Tap("BtnReset");
        Assert.Equal("", Text("CodeLabel"));
        Assert.Null(ServerUser.MigrationCode);
        // The default "x" tells an empty stored value apart from a missing key, so reset must
        // write the empty string.
        Assert.Equal("", PlayerPrefs.GetString("MIGRATION_KEY", "x"));
    }

    [Fact]
    public void AMigrationCodeFromAnotherInstallReplacesTheAccount()
    {
        BootToMain();
        TestGame.Tap("BtnDevice");
        TestGame.Tap("BtnMigrationCode");
        TestGame.Tap("BtnCreate");
        string code = Text("CodeLabel");
        string uuid = PlayerPrefs.GetString("uuid", "");
        string support = User.userAccount.support_code;

        // A second BootToMain uses a new folder, so it runs as another install with its own
        // account.
        BootToMain();
        TestGame.Tap("BtnDevice");
        TestGame.Tap("BtnMigrationUse");
        // With the code field still empty, the use button must not queue any request.
        Program.Find("BtnUse").SendMessage("OnClick");
        Assert.Equal(0, MonoSingleton<NetApiManager>.GetInstance.GetRemainTaskCount());
        // Typing is simulated by setting the input's label text.
        Program.Find("CodeInput").GetComponent<UILabel>().text = "WRONG";
        TestGame.Tap("BtnUse");
        Assert.Contains(Localization.Get("MainScene_Message_MigrationError"), TestGame.Screen);
        TestGame.Tap("BtnOK");
        Program.Find("CodeInput").GetComponent<UILabel>().text = code;
        TestGame.Tap("BtnUse");
        Assert.Equal(Constants.Scene_Main, Application.loadedLevelName);
        // Success switches this install to the first install's account: its uuid and support code
        // come back and it is logged in.
        Assert.Equal(uuid, PlayerPrefs.GetString("uuid", ""));
        Assert.True(User.userAccount.isLogin());
        Assert.Equal(support, User.userAccount.support_code);
    }

    [Fact]
    public void TheSupportPageLoadsWithTheSupportCodeAndCloseDestroysIt()
    {
        BootToMain();
        TestGame.Tap("BtnSupport");
        UniWebView web = UnityEngine.Object.FindObjectOfType<UniWebView>();
        Assert.True(web.IsShown);
        // The support page address ends with the user's support code, and the loaded page contains
        // it too.
        Assert.Equal("http://gameapi.example/support/top/" + User.userAccount.support_code, web.url);
        Assert.Contains(User.userAccount.support_code, web.LoadedText);
        TestGame.Tap("BtnSupportClose");
        Assert.False(web.IsShown);
        // Closing destroys the web view and the support menu rather than only hiding them.
        Assert.Null(UnityEngine.Object.FindObjectOfType<UniWebView>());
        Assert.Null(Program.Find("SupportMenu"));

        TestGame.Tap("BtnLinks");
        // The links window is shown and hidden through its panel alpha, not by deactivating it.
        Assert.Equal(1f, Program.Find("SupportWindow").GetComponent<UIPanel>().alpha);
        TestGame.Tap("BtnInquiry");
        Assert.Equal("http://www.google.com", Application.LastOpenedURL);
        TestGame.Tap("BtnLinksClose");
        Assert.Equal(0f, Program.Find("SupportWindow").GetComponent<UIPanel>().alpha);
    }

    [Fact]
    public void TheMenuStackPushesReplacesShowsModalsPopsAndHidesAll()
    {
        BootToMain();
        MainSceneUIController ui = UnityEngine.Object.FindObjectOfType<MainSceneUIController>();
        NavMenuManager nav = SimpleSingleton<NavMenuManager>.GetInstance;
        // A push starts a transition, and a second push before the game settles is refused. After
        // settling, pushing the menu already on top is refused too.
        Assert.True(nav.PushNavMenu(ui.HelpMenu));
        Assert.False(nav.PushNavMenu(ui.DeviceMenu));
        TestGame.Settle();
        Assert.False(nav.PushNavMenu(ui.HelpMenu));
        Assert.True(nav.PushNavMenu(ui.DeviceMenu));
        TestGame.Settle();
        // Replace swaps out the current menu, so the device menu leaves the stack while the help
        // menu stays below it.
        Assert.True(nav.ReplaceNavMenu(ui.AgeConfirmMenu));
        TestGame.Settle();
        Assert.True(nav.ShowModalMenu(ui.AgeConfirmAgainMenu));
        TestGame.Settle();
        // Expected panel depths are 5 for help, 25 for the replacing menu and 35 for the modal, so
        // each layer draws above the one before it.
        Assert.Equal(new[] { 5, 25, 35 }, new[] { ui.HelpMenu.PanelDepth, ui.AgeConfirmMenu.PanelDepth, ui.AgeConfirmAgainMenu.PanelDepth });
        Assert.False(nav.IsMenuShowing(ui.DeviceMenu));
        // Only the top menu and the modal are active; covered menus are deactivated.
        Assert.Equal(new[] { false, false, true, true }, Active(ui.HelpMenu, ui.DeviceMenu, ui.AgeConfirmMenu, ui.AgeConfirmAgainMenu));

        // Hiding pops the modal first, then the replacing menu, and the help menu under it becomes
        // active again.
        Assert.True(nav.HideCurrentMenu());
        TestGame.Settle();
        Assert.Same(ui.AgeConfirmMenu, nav.CurrentMenu.menu);
        Assert.Equal(new[] { true, false }, Active(ui.AgeConfirmMenu, ui.AgeConfirmAgainMenu));
        nav.HideCurrentMenu();
        TestGame.Settle();
        Assert.Same(ui.HelpMenu, nav.CurrentMenu.menu);
        Assert.Equal(new[] { true, false, false }, Active(ui.HelpMenu, ui.DeviceMenu, ui.AgeConfirmMenu));

        nav.PushNavMenu(ui.HelpContentMenu);
        TestGame.Settle();
        // Hiding all clears the stack and also hides the shared background.
        nav.HideAllMenu();
        TestGame.Settle();
        Assert.False(nav.IsShowing);
        Assert.Equal(new[] { false, false, false }, Active(ui.HelpMenu, ui.HelpContentMenu, nav.Background));
    }

    private static bool[] Active(params object[] things)
    {
        // Accepts only components and game objects; anything else fails the cast.
        return Array.ConvertAll(things, t => (t is Component ? ((Component)t).gameObject : (GameObject)t).activeSelf);
    }

    [Fact]
    public void ReadNewsIsRememberedAndOnlyUnreadForcedNewsPopsUpInOrder()
    {
        Player.Reset();
        // A fresh data folder, so no read history from earlier tests is loaded.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
        // Items 1, 3 and 4 are forced to pop up; item 2 is not.
        string json = "[{\"id\":1,\"force_view\":1},{\"id\":2,\"force_view\":0},{\"id\":3,\"force_view\":1},{\"id\":4,\"force_view\":1}]";
        NewsListContainer news = new NewsListContainer();
        news.LoadAPIData(JsonSerializer.Decode<ArrayList>(json));
        news.AddReadNews(3);
        // Marking the same item twice counts it once, so three of the four stay unread.
        news.AddReadNews(3);
        Assert.Equal(3, news.GetNotReadCount());
        // Pop-ups come in list order and skip read items: 1, then 4, then null once none are left.
        Assert.Equal(1, news.PopNewsID().id);
        Assert.True(news.HasPopData());
        Assert.Equal(4, news.PopNewsID().id);
        Assert.False(news.HasPopData());
        Assert.Null(news.PopNewsID());

        // The reset keeps PlayerPrefs, where the read list was saved as "3" with no duplicate, so
        // the new container sees item 3 as read.
        Player.Reset();
        NewsListContainer again = new NewsListContainer();
        again.LoadAPIData(JsonSerializer.Decode<ArrayList>(json));
        Assert.True(again.IsRead(3));
        Assert.Equal("3", PlayerPrefs.GetString(Constants.USER_NEWS_HISTORY, ""));
        Assert.True(again.HasPopData());
        // GotoPopEnd skips the pop-ups still pending.
        again.GotoPopEnd();
        Assert.False(again.HasPopData());
    }

    [Theory]
    [InlineData(null, false)]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void MaintenanceInAnAnswerStopsOnlyANonAdmin(bool? admin, bool stops)
    {
        Hashtable answer = new Hashtable();
        // An answer with no maintenance key stands for no maintenance at all.
        if (admin != null)
        {
            answer["maintenance"] = JsonSerializer.Decode<Hashtable>("{\"opened_at\":\"2016-04-01 10:00:00\",\"closed_at\":\"2016-04-01 12:30:00\",\"type\":1,\"term_disp_flg\":1,\"is_admin\":" + (admin == true ? "true" : "false") + ",\"message\":\"m\"}");
        }
        CurrentMaintenanceInfoModel info = User.CurrentMaintenanceInfo;
        // Set beforehand so the null case shows that an answer without the key clears it.
        info.IsMaintenance = true;
        // Maintenance stops the call only for a non-admin. An admin's answer still records the
        // period, the display flag and the admin flag.
        Assert.Equal(stops, NetApiManager.CheckMaintenance(answer));
        Assert.Equal(admin != null, info.IsMaintenance);
        // Without the key, the end time falls back to DateTime.MinValue and the display flag to 0.
        Assert.Equal(admin != null ? new DateTime(2016, 4, 1, 12, 30, 0) : DateTime.MinValue, info.maintenanceEndTime);
        Assert.Equal(admin != null ? 1 : 0, info.term_disp_flg);
        Assert.Equal(admin == true, info.is_admin);
    }

    [Fact]
    public void TheBalancesCountChargeAndFreeMedalsAndAnAnswerReplacesOnlyItsItems()
    {
        PlayerItemContainer items = new PlayerItemContainer();
        // I9000001 counts as charge medals and I9000002 as free medals, while I9000003 counts as
        // neither, so the total is 100 + 20 = 120.
        items.LoadAPIData(JsonSerializer.Decode<ArrayList>("[{\"item_id\":\"I9000001\",\"num\":100},{\"item_id\":\"I9000002\",\"num\":20},{\"item_id\":\"I9000003\",\"num\":7}]"));
        Assert.Equal(new[] { 120, 100, 20 }, new[] { items.GetCurrency(), items.GetChargeCurrency(), items.GetFreeCurrency() });
        // ReplaceData swaps only the items in the answer: 650 charge plus the kept 20 free gives
        // 670.
        items.ReplaceData(JsonSerializer.Decode<ArrayList>("[{\"item_id\":\"I9000001\",\"num\":650}]"));
        Assert.Equal(new[] { 670, 650, 20 }, new[] { items.GetCurrency(), items.GetChargeCurrency(), items.GetFreeCurrency() });
        // LoadAPIData instead replaces the whole list, so only the 5 free medals remain.
        items.LoadAPIData(JsonSerializer.Decode<ArrayList>("[{\"item_id\":\"I9000002\",\"num\":5}]"));
        Assert.Equal(5, items.GetCurrency());
    }
}
