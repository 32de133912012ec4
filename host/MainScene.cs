/*
 * Builds the main scene at run time under one UI root. MainSceneController, MainSceneUIController
 * and NavMenuManager share one object: the first takes the camera and edit buttons, the second
 * opens the menus, and the manager supplies background, depth and animation time and is the target
 * of most back and close buttons. Each menu is created under Menus through Make.Menu, given the
 * labels, scroll views and buttons its fields expect, then stored on the UI controller. The four
 * medal shop menus come from Make.MedalShopMenus, which the studio scene also uses.
 */
using UnityEngine;

/// <summary>
/// The main scene: its buttons, the news badge, the support links window and every menu
/// NavMenuManager shows, each wired as its script reads it.
/// </summary>
public static class MainScene
{
    public static void Build()
    {
        GameObject root = Make.UIRoot();
        GameObject controllers = Make.Child(root, "MainSceneController");
        MainSceneController scene = controllers.AddComponent<MainSceneController>();
        MainSceneUIController ui = controllers.AddComponent<MainSceneUIController>();
        NavMenuManager nav = controllers.AddComponent<NavMenuManager>();

        scene.VersionLabel = Make.Label(root, "VersionLabel");
        Make.Button(root, "BtnStart", "Camera", scene, "OnTapStart");
        Make.Button(root, "BtnEdit", "Edit a photo", scene, "OnTapEdit");
        UIButton newsButton = Make.Button(root, "BtnNews", "News", ui, "ShowNewsMenu");
        // NewsUI sits on the news button itself, its badge sprite is parented to that button and
        // the count label sits under the badge, so the badge moves with the icon.
        NewsUI news = newsButton.gameObject.AddComponent<NewsUI>();
        news.NewsIcon = newsButton;
        news.BadgeBackground = Make.Sprite(newsButton.gameObject, "Badge", "badge");
        news.BadgeNum = Make.Label(news.BadgeBackground.gameObject, "BadgeNum");
        Make.Button(root, "BtnHelp", "Help", ui, "ShowHelpMenu");
        Make.Button(root, "BtnOption", "Options", ui, "ShowOptionMenu");
        Make.Button(root, "BtnDevice", "Data", ui, "ShowDeviceMenu");
        Make.Button(root, "BtnSupport", "Support", ui, "ShowSupportMenu");
        // The support window is created with a false flag and its fade tween disabled, and only
        // the start alpha and duration are set here; SupportController receives the tween as
        // VisualTween.
        GameObject linkWindow = Make.Child(root, "SupportWindow", false);
        linkWindow.AddComponent<UIPanel>();
        TweenAlpha fade = linkWindow.AddComponent<TweenAlpha>();
        fade.from = 0f;
        fade.duration = 0.3f;
        fade.enabled = false;
        SupportController links = controllers.AddComponent<SupportController>();
        links.VisualTween = fade;
        // The Links button sits on the root, while the four buttons below are children of the
        // window, so they are active only while the window is.
        Make.Button(root, "BtnLinks", "Links", links, "OnClick_SupportButton");
        Make.Button(linkWindow, "BtnInformation", "Information", links, "OnClick_Information");
        Make.Button(linkWindow, "BtnPrivacyPolicy", "Privacy policy", links, "OnClick_PrivacyPolicy");
        Make.Button(linkWindow, "BtnInquiry", "Contact us", links, "OnClick_Inquiry");
        Make.Button(linkWindow, "BtnLinksClose", "Close", links, "OnClick_CloseSupport");

        // Menu depth starts at 5 and menus animate over 0.3 seconds, the same three settings the
        // studio scene gives its manager.
        nav.Background = Make.Sprite(root, "Background", "menu_bg").gameObject;
        nav.BaseDepth = 5;
        nav.AnimDuration = 0.3f;
        GameObject menus = Make.Child(root, "Menus");

        NavMenuNewsList newsList = Make.Menu<NavMenuNewsList>(menus, "NewsListMenu", "News");
        // The news list lays its cells out in the one-column Grid below, one cell per row.
        newsList.CellParent = Grid(newsList.gameObject);
        // Closing goes through the manager's HideMenu rather than the menu itself, as for most
        // menus here; the news popup and support menus call their own OnClose instead.
        Make.Button(newsList.gameObject, "BtnNewsListClose", "Close", nav, "HideMenu");
        ui.NewsListMenu = newsList;

        // Made without a title string, unlike the list menu, because its TittleText field gets a
        // label of its own; the detail and text menus follow the same pattern.
        NavMenuNewsDetail pop = Make.Menu<NavMenuNewsDetail>(menus, "NewsPopMenu");
        pop.TittleText = Make.Label(pop.gameObject, "TitleLabel");
        pop.DateText = Make.Label(pop.gameObject, "DateLabel");
        pop.scrollView = Make.Add<UIScrollView>(pop.gameObject, "ScrollView");
        pop.NewsText = Make.Label(pop.scrollView.gameObject, "NewsText");
        // The banner is a child of the scroll view next to the news text, and its click goes back
        // to this menu.
        pop.bannerTexture = Banner(pop.scrollView.gameObject, pop);
        // The loading sprite shares the banner's parent and starts hidden.
        pop.bannerWait = Make.Sprite(pop.scrollView.gameObject, "BannerWait", "loading_icon");
        pop.bannerWait.gameObject.SetActive(false);
        // The toggle's caption is a UILabel on the toggle's own object, not a child.
        pop.toggle = Make.Add<UIToggle>(pop.gameObject, "DontShowToggle");
        pop.toggle.gameObject.AddComponent<UILabel>().text = "Don't show again today";
        Make.Button(pop.gameObject, "BtnNewsPopClose", "Close", pop, "OnClose");
        ui.NewsPopMenu = pop;

        // The detail menu repeats the popup's layout without the toggle, and its back button
        // returns through HideMenu instead of OnClose.
        NavMenuNewsListDetails detail = Make.Menu<NavMenuNewsListDetails>(menus, "NewsDetailMenu");
        detail.TittleText = Make.Label(detail.gameObject, "TitleLabel");
        detail.DateText = Make.Label(detail.gameObject, "DateLabel");
        detail.scrollView = Make.Add<UIScrollView>(detail.gameObject, "ScrollView");
        detail.NewsText = Make.Label(detail.scrollView.gameObject, "NewsText");
        detail.bannerTexture = Banner(detail.scrollView.gameObject, detail);
        detail.bannerWait = Make.Sprite(detail.scrollView.gameObject, "BannerWait", "loading_icon");
        detail.bannerWait.gameObject.SetActive(false);
        Make.Button(detail.gameObject, "BtnNewsDetailBack", "Back", nav, "HideMenu");
        ui.NewsListDetailMenu = detail;

        NavMenuHelpTop help = Make.Menu<NavMenuHelpTop>(menus, "HelpMenu", "Help");
        Make.Button(help.gameObject, "BtnTerms", "Terms of service", help, "OnClickTermButton");
        Make.Button(help.gameObject, "BtnPrivacy", "Privacy policy", help, "OnClickPrivacyButton");
        Make.Button(help.gameObject, "BtnCommercialLaw", "Commercial transactions act", help, "OnClickSpecComButton");
        Make.Button(help.gameObject, "BtnFundSettlement", "Payment services act", help, "OnClickFundMethodButton");
        // How to play is opened through the UI controller rather than through the help menu.
        Make.Button(help.gameObject, "BtnManual", "How to play", ui, "ShowManualMenu");
        Make.Button(help.gameObject, "BtnHelpClose", "Close", nav, "HideMenu");
        ui.HelpMenu = help;

        NavMenuText text = Make.Menu<NavMenuText>(menus, "TextMenu");
        text.TittleText = Make.Label(text.gameObject, "TitleLabel");
        text.scrollView = Make.Add<UIScrollView>(text.gameObject, "ScrollView");
        text.TextText = Make.Label(text.scrollView.gameObject, "TextLabel");
        Make.Button(text.gameObject, "BtnTextBack", "Back", nav, "HideMenu");
        ui.TextMenu = text;

        NavMenu_Help manual = Make.Menu<NavMenu_Help>(menus, "ManualMenu", "How to play");
        Make.Label(manual.gameObject, "ManualText", "Camera: place characters over the camera picture and take a photo.\nEdit a photo: decorate a picture with stamps, frames, text and pen.");
        Make.Button(manual.gameObject, "BtnManualBack", "Back", nav, "HideMenu");
        ui.HelpContentMenu = manual;

        NavMenuOptionTop option = Make.Menu<NavMenuOptionTop>(menus, "OptionMenu", "Options");
        option.TotalMedal = Make.Label(option.gameObject, "TotalMedal");
        option.PurchaseMedal = Make.Label(option.gameObject, "PurchaseMedal");
        option.BonusMedal = Make.Label(option.gameObject, "BonusMedal");
        // Each of the three switches starts on, through Switch's DefaultValue.
        option.PushSwith = Switch(option.gameObject, "PushSwitch");
        option.BGMSwith = Switch(option.gameObject, "BGMSwitch");
        option.SoundSwith = Switch(option.gameObject, "SESwitch");
        // The shop is entered through ShowAgeConfirmMenu, the same method name the studio's shop
        // button calls.
        Make.Button(option.gameObject, "BtnStore", "Medal shop", ui, "ShowAgeConfirmMenu");
        Make.Button(option.gameObject, "BtnOptionClose", "Close", nav, "HideMenu");
        ui.OptionMenu = option;

        NavMenuDeviceTop device = Make.Menu<NavMenuDeviceTop>(menus, "DeviceMenu", "Data");
        Make.Button(device.gameObject, "BtnRepair", "Repair data", device, "OnClickRepair");
        Make.Button(device.gameObject, "BtnMigrationCode", "Issue a migration code", ui, "ShowMigrationCodeMenu");
        Make.Button(device.gameObject, "BtnMigrationUse", "Use a migration code", ui, "ShowMigrationUseMenu");
        Make.Button(device.gameObject, "BtnDeviceClose", "Close", nav, "HideMenu");
        ui.DeviceMenu = device;

        NavMenuMigrationGenerate generate = Make.Menu<NavMenuMigrationGenerate>(menus, "MigrationGenerateMenu", "Migration code");
        generate.CodeLabel = Make.Label(generate.gameObject, "CodeLabel");
        Make.Button(generate.gameObject, "BtnCopy", "Copy", generate, "OnClickCopy");
        Make.Button(generate.gameObject, "BtnCreate", "Issue", generate, "OnClickCreate");
        Make.Button(generate.gameObject, "BtnReset", "Reset", generate, "OnClickReset");
        Make.Button(generate.gameObject, "BtnMigrationGenerateBack", "Back", nav, "HideMenu");
        ui.MigrationGenerateMenu = generate;

        NavMenuMigrationUse use = Make.Menu<NavMenuMigrationUse>(menus, "MigrationUseMenu", "Use a migration code");
        // Here CodeLabel is the input field: the label and its UIInput share one object named
        // CodeInput.
        use.CodeLabel = Make.Label(use.gameObject, "CodeInput");
        use.CodeLabel.gameObject.AddComponent<UIInput>();
        Make.Button(use.gameObject, "BtnUse", "Use", use, "OnClickUse");
        Make.Button(use.gameObject, "BtnMigrationUseBack", "Back", nav, "HideMenu");
        ui.MigrationUseMenu = use;

        NavMenuSupport support = Make.Menu<NavMenuSupport>(menus, "SupportMenu", "Support");
        Make.Button(support.gameObject, "BtnSupportClose", "Close", support, "OnClose");
        ui.SupportMenu = support;

        (ui.AgeConfirmMenu, ui.AgeConfirmAgainMenu, ui.PurchaseMenu, ui.PurchaseConfirmMenu) = Make.MedalShopMenus(menus, nav, ui);

        // The root is activated only after every field is assigned, so scripts that wake on
        // activation find their references filled.
        root.SetActive(true);
    }

    /// <summary>
    /// A one-column grid for the list cells.
    /// </summary>
    private static UIGrid Grid(GameObject menu)
    {
        // Only maxPerLine and cellHeight are set; each row is 100 units high and the cell width
        // keeps UIGrid's own value.
        UIGrid grid = Make.Add<UIGrid>(menu, "Grid");
        grid.maxPerLine = 1;
        grid.cellHeight = 100f;
        return grid;
    }

    /// <summary>
    /// A news banner; a click on it calls the menu's OnClickBanner.
    /// </summary>
    private static UITexture Banner(GameObject parent, ANavMenu menu)
    {
        // The click target is whichever menu is passed, so the popup and the detail menu each
        // receive clicks on their own banner.
        UITexture banner = Make.Add<UITexture>(parent, "Banner");
        Make.Wire(banner.gameObject, menu, "OnClickBanner");
        return banner;
    }

    /// <summary>
    /// An on/off switch (on by default) that a click flips.
    /// </summary>
    private static SwitchUI Switch(GameObject parent, string name)
    {
        // The On and Off sprites are children of the switch object, and the click goes to the
        // switch's own OnSwitch, so each switch answers only its own clicks.
        SwitchUI sw = Make.Add<SwitchUI>(parent, name);
        sw.DefaultValue = true;
        sw.OnObj = Make.Sprite(sw.gameObject, "On", "switch_on").gameObject;
        sw.OffObj = Make.Sprite(sw.gameObject, "Off", "switch_off").gameObject;
        Make.Wire(sw.gameObject, sw, "OnSwitch");
        return sw;
    }
}
