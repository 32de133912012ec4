/*
 * Creates the prefabs other code loads by path and hands each to Player.RegisterPrefab under its
 * Constants key. Every prefab root is made with Make.Root and a false flag, then given its
 * components and children. The builders for the transition overlay, the dialog, the news cell and
 * the item cell each return that root for Register to store.
 */
using UnityEngine;

/// <summary>
/// The prefabs the code loads by path, built as Unity would deserialize them.
/// </summary>
public static class Prefabs
{
    public static void Register()
    {
        // The base container carries both InvokableBaseContainer and PictureData on the same
        // object.
        GameObject container = Make.Root("BaseContainer", false);
        container.AddComponent<InvokableBaseContainer>();
        container.AddComponent<PictureData>();
        Player.RegisterPrefab(Constants.Prefab_BaseContainer, container);

        GameObject debugMenu = Make.Root("DebugMenu", false);
        debugMenu.AddComponent<DebugMenu>();
        Player.RegisterPrefab(Constants.Prefab_DebugMenu, debugMenu);

        Player.RegisterPrefab(Constants.Prefab_ScreenTransitionUI, ScreenTransitionUI());
        Player.RegisterPrefab(Constants.Prefab_DialogUI, DialogUI());
        Player.RegisterPrefab(Constants.Prefab_News_Cell, NewsCell());
        Player.RegisterPrefab(Constants.Prefab_Item_Cell, ItemCell());
    }

    /// <summary>
    /// The full-screen fade panel (transparent until a fade) with its loading window.
    /// </summary>
    private static GameObject ScreenTransitionUI()
    {
        GameObject root = Make.Root("ScreenTransitionUI", false);
        // Panel alpha 0 keeps the mask and loading window unseen until something raises it.
        root.AddComponent<UIPanel>().alpha = 0f;
        Make.Sprite(root, "Mask", "mask_black");
        GameObject window = Make.Child(root, "LoadingWindow");
        // The loading window's tween runs from 0 to 1 over 0.3 seconds but is disabled, so it
        // waits to be played.
        TweenAlpha tween = window.AddComponent<TweenAlpha>();
        tween.from = 0f;
        tween.to = 1f;
        tween.duration = 0.3f;
        tween.enabled = false;
        Make.Sprite(window, "Icon", "loading_icon");
        // ScreenTransitionUI is added after the tween and window exist, so its fields can be set
        // from them at once.
        ScreenTransitionUI ui = root.AddComponent<ScreenTransitionUI>();
        ui.LoadingWindowTweener = tween;
        ui.LoadingWindowTitleLabel = Make.Label(window, "TitleLabel");
        return root;
    }

    /// <summary>
    /// The dialog UI: loading, OK, Yes/No, custom and tips windows, all hidden.
    /// </summary>
    private static GameObject DialogUI()
    {
        GameObject root = Make.Root("DialogControllerUI", false);
        root.AddComponent<UIPanel>();
        DialogController dialog = root.AddComponent<DialogController>();

        // Every window is created with the false flag, so the dialog starts with none of them
        // showing.
        dialog.LoadingWindow = Make.Child(root, "LoadingWindow", false);
        Make.Sprite(dialog.LoadingWindow, "Icon", "loading_icon");
        dialog.LoadingLabel = Make.Label(dialog.LoadingWindow, "LoadingLabel");

        dialog.OKWindow = Make.Child(root, "OKWindow", false);
        dialog.OKTitleLabel = Make.Label(dialog.OKWindow, "TitleLabel");
        dialog.OKTextLabel = Make.Label(dialog.OKWindow, "TextLabel");
        // The label is read with GetComponent from the button's own object, so the text
        // DialogController holds is the one on the button.
        dialog.OKButtonLabel = Make.Button(dialog.OKWindow, "BtnOK", "OK", dialog, "OnClick_OK").GetComponent<UILabel>();

        dialog.YesNoWindow = Make.Child(root, "YesNoWindow", false);
        dialog.YesNoTitleLabel = Make.Label(dialog.YesNoWindow, "TitleLabel");
        dialog.YesNoTextLabel = Make.Label(dialog.YesNoWindow, "TextLabel");
        dialog.YesButtonLabel = Make.Button(dialog.YesNoWindow, "BtnYes", "Yes", dialog, "OnClick_Yes").GetComponent<UILabel>();
        dialog.NoButtonLabel = Make.Button(dialog.YesNoWindow, "BtnNo", "No", dialog, "OnClick_No").GetComponent<UILabel>();

        dialog.CustomWindow = Make.Child(root, "CustomWindow", false);
        dialog.CustomTitleLabel = Make.Label(dialog.CustomWindow, "TitleLabel");
        // CustomContentParent is an empty child of the custom window, beside its close button.
        dialog.CustomContentParent = Make.Child(dialog.CustomWindow, "Content");
        Make.Button(dialog.CustomWindow, "BtnCustomClose", "Close", dialog, "OnClick_CloseCustom");

        dialog.TipsWindow = Make.Child(root, "TipsWindow", false);
        Make.Sprite(dialog.TipsWindow, "Tips", "tips");
        return root;
    }

    /// <summary>
    /// One row of the news list; a click reaches NewsCellUI.OnClick.
    /// </summary>
    private static GameObject NewsCell()
    {
        GameObject root = Make.Root("NewsCell", false);
        // UIButton and NewsCellUI share the root, so the whole cell takes the click.
        root.AddComponent<UIButton>();
        NewsCellUI cell = root.AddComponent<NewsCellUI>();
        cell.NewsTypeIcon = Make.Sprite(root, "NewsTypeIcon", "btn_s_02");
        cell.DateText = Make.Label(root, "DateText");
        cell.TitleText = Make.Label(root, "TitleText");
        cell.NewMark = Make.Sprite(root, "NewMark", "icon_new");
        return root;
    }

    /// <summary>
    /// One product of the medal shop; a click reaches PurchaseItemCellIUI.OnClick.
    /// </summary>
    private static GameObject ItemCell()
    {
        GameObject root = Make.Root("ItemCell", false);
        root.AddComponent<UIButton>();
        // Laid out like the news cell: the button and the cell script share the root, with an icon
        // and two labels as children.
        PurchaseItemCellIUI cell = root.AddComponent<PurchaseItemCellIUI>();
        cell.IconSprite = Make.Sprite(root, "IconSprite", "icon_c_04");
        cell.TitleLabel = Make.Label(root, "TitleLabel");
        cell.PriceLabel = Make.Label(root, "PriceLabel");
        return root;
    }
}
