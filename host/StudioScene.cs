/*
 * Builds the studio scene at run time and registers the assets it needs. Build lays out the
 * controllers, the gesture recognizers, the picture area with the full-size picture stamp and
 * frame, three stamp prefabs, the UI panel with its buttons and trash, five libraries and the
 * manual, then calls Menus and creates the camera. NewStamp and Face create a stamp and its
 * widget; Library, Grid and Entry create library panels and their list entries; Asset and
 * NewPackage register finished objects by path. RegisterPackages registers sample packages, and
 * Stamps reads the placed stamps back as text through the camera Build stored.
 */
using System;
using System.Globalization;
using System.Text;
using FastGesture;
using UnityEngine;

/// <summary>
/// The studio scene: the photo as the picture stamp, the frame, the placed stamps with their
/// gestures and the trash, the five libraries with their lock screens, the manual and the shop
/// menus; and the sample studio packages (blank art).
/// </summary>
public static class StudioScene
{
    public static void Build()
    {
        GameObject root = Make.UIRoot();
        GameObject controllers = Make.Child(root, "StudioSceneController");
        StudioSceneController scene = controllers.AddComponent<StudioSceneController>();
        StudioSceneUIController ui = controllers.AddComponent<StudioSceneUIController>();
        NavMenuManager nav = controllers.AddComponent<NavMenuManager>();
        LibraryController libs = Make.Add<LibraryController>(root, "LibraryController");
        StudioStampManager stamps = Make.Add<StudioStampManager>(root, "StudioStampManager");
        GameObject gestures = Make.Child(root, "Gestures");
        // All three recognizers send their messages to the stamp manager's object, which is how
        // drags, pinches and twists reach the stamps.
        gestures.AddComponent<DragRecognizer>().EventMessageTarget = stamps.gameObject;
        gestures.AddComponent<PinchRecognizer>().EventMessageTarget = stamps.gameObject;
        gestures.AddComponent<TwistRecognizer>().EventMessageTarget = stamps.gameObject;

        UIWidget area = Make.Add<UIWidget>(root, "PictureArea");
        area.SetDimensions(Constants.TargetWidth, Constants.TargetHeight);
        // The picture stamp is the only stamp built inside the scene, and the false argument
        // leaves it without the trash fade, selection outline and AutoDisable.
        TextureStamp picture = NewStamp<TextureStamp>(area.gameObject, "PictureStamp", false);
        // Face must follow NewStamp, because it reads CanBeDeleted, which NewStamp has already
        // set.
        picture.Texture = Face<UITexture>(picture, "Picture", Constants.TargetWidth, Constants.TargetHeight);
        // Anchored to the area with zero offsets so the picture follows the area's edges.
        picture.Texture.SetAnchor(area.gameObject, 0, 0, 0, 0);
        scene.TextureObj = picture.Texture;
        stamps.PictureStamp = picture;
        UITexture frame = Make.Add<UITexture>(area.gameObject, "Frame");
        frame.SetDimensions(Constants.TargetWidth, Constants.TargetHeight);
        // StampDefaultPosition is a child of the holder, so its place is relative to the holder.
        stamps.StampHolder = Make.Child(area.gameObject, "StampHolder").transform;
        stamps.StampDefaultPosition = Make.Child(stamps.StampHolder.gameObject, "StampDefaultPosition").transform;

        // The three stamp prefabs are roots with no parent, with faces of 240 by 240 or 400 by 60,
        // registered through Asset as Studio/SpriteStamp, Studio/TextureStamp and
        // Studio/TextStamp; the manager keeps their GameObjects.
        SpriteStamp sprite = NewStamp<SpriteStamp>(null, "SpriteStamp", true);
        sprite.StampTexture = Face<UITexture>(sprite, "StampTexture", 240, 240);
        stamps.StampPrefab_Sprite = Asset(sprite).gameObject;
        TextureStamp texture = NewStamp<TextureStamp>(null, "TextureStamp", true);
        texture.Texture = Face<UITexture>(texture, "Texture", 240, 240);
        stamps.StampPrefab_Texture = Asset(texture).gameObject;
        TextStamp text = NewStamp<TextStamp>(null, "TextStamp", true);
        text.Label = Face<UILabel>(text, "Label", 400, 60);
        stamps.StampPrefab_Text = Asset(text).gameObject;

        // ShowUIButton sits on the root, outside the faded panel, and HideUIButton inside it; both
        // call OnClick_SwitchUIVisibility and the scene holds both objects.
        scene.ShowUIButton = Make.Button(root, "BtnShowUI", "Show UI", scene, "OnClick_SwitchUIVisibility").gameObject;
        GameObject panel = Make.Child(root, "UI");
        panel.AddComponent<UIPanel>();
        scene.UIVisualTweener = Fade(panel);
        scene.HideUIButton = Make.Button(panel, "BtnHideUI", "Hide UI", scene, "OnClick_SwitchUIVisibility").gameObject;
        Make.Button(panel, "BtnBack", "Back", scene, "OnClick_Back_ToCheck");
        Make.Button(panel, "BtnSave", "Save", scene, "OnClick_Save");
        Make.Button(panel, "BtnMerge", "Merge", scene, "OnClick_MergeButton");
        Make.Button(panel, "BtnReset", "Reset", scene, "OnClick_Reset");
        Make.Button(panel, "BtnManual", "How to edit", scene, "OnClick_Manual");
        // The trash is a child of the panel, placed at (560, -280) and given the stamp manager.
        Make.Trash(panel, "trash", stamps, new Vector3(560f, -280f, 0f), 120f);

        // The fold button stays on the panel, while the library buttons sit on a child panel with
        // its own tween, stored as FoldTween.
        Make.Button(panel, "BtnFold", "Libraries", libs, "OnClick_FoldButton");
        GameObject bar = Make.Child(panel, "LibraryButtons");
        bar.AddComponent<UIPanel>();
        libs.FoldTween = Fade(bar);
        libs.StampButton = Make.Button(bar, "BtnStamp", "Stamps", libs, "OnClick_Stamp");
        libs.FrameButton = Make.Button(bar, "BtnFrame", "Frames", libs, "OnClick_Frame");
        libs.TextButton = Make.Button(bar, "BtnText", "Text", libs, "OnClick_Text");
        libs.PenButton = Make.Button(bar, "BtnPen", "Pen", libs, "OnClick_Pen");
        libs.ModelButton = Make.Button(bar, "BtnChara", "Characters", libs, "OnClick_CharacterModel");
        libs.ShopButton = Make.Button(bar, "BtnShop", "Medal shop", ui, "ShowAgeConfirmMenu");

        // Every library follows the same order: create it through Library, then its grids, then
        // its entry prefabs registered through Asset, then hand it to the LibraryController.
        StudioStampLibrary stampLib = Library<StudioStampLibrary>(panel, "StampLibrary", libs, true);
        stampLib.UIController = ui;
        stampLib.StampCategoryGrid = Grid(stampLib.gameObject, "Categories", 0, 140f);
        // The scroll view is fetched from the grid's own object, which works because Grid adds the
        // UIScrollView there; the same holds for every ScrollView field below.
        stampLib.StampCategoryScrollView = stampLib.StampCategoryGrid.GetComponent<UIScrollView>();
        SpriteStampCategory stampCategory = Entry<SpriteStampCategory>("StampCategory");
        stampCategory.Icon = Make.Add<UITexture>(stampCategory.gameObject, "Icon");
        stampLib.StampCategoryPrefab = Asset(stampCategory);
        // Stamps are laid out eight per line in 135-unit cells, while categories use one row.
        stampLib.StampLibraryGrid = Grid(stampLib.gameObject, "Stamps", 8, 135f);
        stampLib.StampScrollView = stampLib.StampLibraryGrid.GetComponent<UIScrollView>();
        stampLib.StampTemplatePrefab = Asset(StampTemplate("StampTemplate"));
        libs.StampLibraryHolder = stampLib;

        StudioFrameLibrary frameLib = Library<StudioFrameLibrary>(panel, "FrameLibrary", libs, true);
        frameLib.FrameCategoryGrid = Grid(frameLib.gameObject, "Categories", 0, 140f);
        frameLib.FrameCategoryScrollView = frameLib.FrameCategoryGrid.GetComponent<UIScrollView>();
        FrameCategory frameCategory = Entry<FrameCategory>("FrameCategory");
        frameCategory.TextureIcon = Make.Add<UITexture>(frameCategory.gameObject, "Icon");
        frameLib.FrameCategoryPrefab = Asset(frameCategory);
        // Frames use one row of 240-unit cells.
        frameLib.FrameLibraryGrid = Grid(frameLib.gameObject, "Frames", 0, 240f);
        frameLib.FrameScrollView = frameLib.FrameLibraryGrid.GetComponent<UIScrollView>();
        FrameTemplate frameTemplate = Entry<FrameTemplate>("FrameTemplate");
        frameTemplate.Texture = Make.Add<UITexture>(frameTemplate.gameObject, "Frame");
        frameLib.FrameTemplatePrefab = Asset(frameTemplate);
        frameLib.FrameTexture = frame;
        // NoFrameTexture is a new 16 by 16 texture.
        frameLib.NoFrameTexture = new Texture2D(16, 16);
        libs.FrameLibraryHolder = frameLib;

        // The text library is the only one built without a lock screen (locks false).
        StudioTextLibrary textLib = Library<StudioTextLibrary>(panel, "TextLibrary", libs, false);
        textLib.DefaultFont = new Font { name = "Default" };
        textLib.PreviewLabel = Make.Label(textLib.gameObject, "TextInput");
        // InputController and PreviewLabel are two components of one object.
        textLib.InputController = textLib.PreviewLabel.gameObject.AddComponent<UIInput>();
        textLib.StampTemplate = Make.Add<TextStampTemplate>(textLib.gameObject, "TextStampTemplate");
        Make.Button(textLib.gameObject, "BtnAddText", "Add", textLib, "OnClick_AddText");
        textLib.ColorButton = Make.Button(textLib.gameObject, "BtnColor", "Colour", textLib, "OnClick_Color").gameObject;
        // Colours and fonts each get a holder child with a grid inside; colour chips sit in one
        // row, fonts one per line.
        textLib.ColorLibraryHolder = Make.Child(textLib.gameObject, "Colours");
        textLib.ColorTemplateGrid = Grid(textLib.ColorLibraryHolder, "Grid", 0, 80f);
        textLib.ColorTemplateScrollView = textLib.ColorTemplateGrid.GetComponent<UIScrollView>();
        TextColorTemplate colorTemplate = Entry<TextColorTemplate>("ColorTemplate");
        colorTemplate.ColorSprite = Make.Sprite(colorTemplate.gameObject, "Colour", "color_chip");
        textLib.ColorTemplatePrefab = Asset(colorTemplate);
        textLib.FontButton = Make.Button(textLib.gameObject, "BtnFont", "Font", textLib, "OnClick_Font").gameObject;
        textLib.FontLibraryHolder = Make.Child(textLib.gameObject, "Fonts");
        textLib.FontTemplateGrid = Grid(textLib.FontLibraryHolder, "Grid", 1, 100f);
        textLib.FontTemplateScrollView = textLib.FontTemplateGrid.GetComponent<UIScrollView>();
        TextFontTemplate fontTemplate = Entry<TextFontTemplate>("FontTemplate");
        fontTemplate.BG = Make.Sprite(fontTemplate.gameObject, "BG", "font_bg");
        fontTemplate.Label = Make.Label(fontTemplate.gameObject, "Label");
        // Every font entry carries this caution label with fixed text.
        fontTemplate.CautionLabel = Make.Label(fontTemplate.gameObject, "Caution", "Some letters may not show in this font.");
        fontTemplate.CheckSprite = Make.Sprite(fontTemplate.gameObject, "Check", "check");
        textLib.FontTemplatePrefab = Asset(fontTemplate);
        libs.TextLibraryHolder = textLib;

        PenLibrary penLib = Library<PenLibrary>(panel, "PenLibrary", libs, true);
        penLib.PenCategoryGrid = Grid(penLib.gameObject, "Categories", 0, 140f);
        penLib.PenCategoryScrollView = penLib.PenCategoryGrid.GetComponent<UIScrollView>();
        PenCategory penCategory = Entry<PenCategory>("PenCategory");
        penCategory.CategoryIcon = Make.Add<UITexture>(penCategory.gameObject, "Icon");
        penLib.PenCategoryPrefab = Asset(penCategory);
        // The pen library puts its colour grid straight on the library object, with no holder such
        // as the text library has.
        penLib.ColorTemplateGrid = Grid(penLib.gameObject, "Colours", 0, 80f);
        penLib.ColorTemplateScrollView = penLib.ColorTemplateGrid.GetComponent<UIScrollView>();
        PenColorTemplate penTemplate = Entry<PenColorTemplate>("PenTemplate");
        penTemplate.AroundColorSprite = Make.Sprite(penTemplate.gameObject, "Around", "pen_around");
        penTemplate.ColorSprite = Make.Sprite(penTemplate.gameObject, "Colour", "pen_color");
        penTemplate.CustomSprite = Make.Add<UITexture>(penTemplate.gameObject, "Custom");
        penLib.ColorTemplatePrefab = Asset(penTemplate);
        libs.PenLibraryHolder = penLib;

        StudioCharacterModelLibrary charaLib = Library<StudioCharacterModelLibrary>(panel, "CharaLibrary", libs, true);
        charaLib.StampCategoryGrid = Grid(charaLib.gameObject, "Categories", 0, 140f);
        charaLib.StampCategoryScrollView = charaLib.StampCategoryGrid.GetComponent<UIScrollView>();
        SpriteCharacterModelCategory charaCategory = Entry<SpriteCharacterModelCategory>("CharaCategory");
        charaCategory.CategoryIcon = Make.Sprite(charaCategory.gameObject, "Icon", "");
        charaLib.StampCategoryPrefab = Asset(charaCategory);
        charaLib.StampLibraryGrid = Grid(charaLib.gameObject, "Stamps", 8, 135f);
        charaLib.StampScrollView = charaLib.StampLibraryGrid.GetComponent<UIScrollView>();
        // Characters reuse the stamp template builder under the name CharaTemplate, so it
        // registers as Studio/CharaTemplate.
        charaLib.StampTemplatePrefab = Asset(StampTemplate("CharaTemplate"));
        libs.CharacterModelLibraryHolder = charaLib;

        GameObject manual = Make.Child(root, "Manual");
        manual.AddComponent<UIPanel>();
        manual.AddComponent<AutoDisable>();
        scene.ManualTweener = Fade(manual);
        Make.Label(manual, "ManualText", "Tap a library to add stamps, frames, text, pen or characters. Drag to move, pinch to scale, twist to turn; drop on the trash to delete.");
        Make.Button(manual, "BtnManualClose", "Close", scene, "OnClick_CloseManual");

        // Menus comes before UISpace, and the camera UISpace returns becomes PicCamera, which
        // Stamps uses to map stamps to screen coordinates.
        Menus(root, nav, ui);
        scene.PicCamera = Make.UISpace(root);
        // Activating the root last means, if it starts inactive, that no component wakes before
        // its fields are assigned.
        root.SetActive(true);
    }

    /// <summary>
    /// The shop menu that unlocks a package, and the medal shop's age check and purchase menus.
    /// </summary>
    private static void Menus(GameObject root, NavMenuManager nav, StudioSceneUIController ui)
    {
        // Same background, depth 5 and 0.3-second animation as the main scene's menu manager.
        nav.Background = Make.Sprite(root, "Background", "menu_bg").gameObject;
        nav.BaseDepth = 5;
        nav.AnimDuration = 0.3f;
        GameObject menus = Make.Child(root, "Menus");

        NavMenuModelBuyTop shop = Make.Menu<NavMenuModelBuyTop>(menus, "ShopMenu", "Unlock");
        // The shop menu alone is given the manager as Parent.
        shop.Parent = nav;
        shop.PriceLabel = Make.Label(shop.gameObject, "PriceLabel");
        shop.MedalCountLabel = Make.Label(shop.gameObject, "MedalCountLabel");
        shop.MedalCountLabelFrom = Make.Label(shop.gameObject, "MedalCountLabelFrom");
        shop.MedalCountLabelTo = Make.Label(shop.gameObject, "MedalCountLabelTo");
        shop.BuyButton = Make.Button(shop.gameObject, "BtnShopBuy", "Buy", shop, "OnClickBuyButton");
        Make.Button(shop.gameObject, "BtnShopClose", "Close", nav, "HideMenu");
        ui.ShopMenu = shop;

        (ui.AgeConfirmMenu, ui.AgeConfirmAgainMenu, ui.PurchaseMenu, ui.PurchaseConfirmMenu) = Make.MedalShopMenus(menus, nav, ui);
    }

    /// <summary>
    /// A stamp: the body (with the Rigidbody the raycast finds it by), its target transform and the
    /// shown transform that follows it; a deletable one has its selection outline.
    /// </summary>
    private static T NewStamp<T>(GameObject parent, string name, bool deletable) where T : Stamp
    {
        // With no parent the stamp is made with Make.Root and a false flag, as the other prefabs
        // are; with a parent it becomes a child object in the scene.
        GameObject go = parent != null ? Make.Child(parent, name) : Make.Root(name, false);
        go.AddComponent<Rigidbody>();
        T stamp = go.AddComponent<T>();
        stamp.CanBeDeleted = deletable;
        stamp.Snap = true;
        stamp.ScaleSpeed = 0.01f;
        // The three lerp speeds share the value 30 through one chained assignment.
        stamp.DragLerpSpeed = stamp.ScaleLerpSpeed = stamp.RotationLerpSpeed = 30f;
        // Stamps later reads position, scale and rotation from StampTransform, not from
        // TargetTransform.
        stamp.TargetTransform = Make.Child(go, "Target").transform;
        stamp.StampTransform = Make.Child(go, "Visual").transform;
        if (deletable)
        {
            // Only deletable stamps get AutoDisable and a selection sprite; the sprite starts
            // disabled and is a child of the visual transform, so it moves with it.
            stamp.AutoDisable = go.AddComponent<AutoDisable>();
            stamp.ColliderVisualSprite = Make.Sprite(stamp.StampTransform.gameObject, "Selection", "stamp_select");
            stamp.ColliderVisualSprite.enabled = false;
        }
        return stamp;
    }

    /// <summary>
    /// The stamp's widget, with the box a press finds on the stamps layer; a deletable stamp's
    /// widget fades out in the trash.
    /// </summary>
    private static T Face<T>(Stamp stamp, string name, int width, int height) where T : UIWidget
    {
        // The widget goes under StampTransform, so it moves with the shown transform.
        T widget = Make.Add<T>(stamp.StampTransform.gameObject, name);
        widget.SetDimensions(width, height);
        // Layer and collider follow the widget's size, so a 240 by 240 face gets a 240 by 240 by 1
        // box.
        widget.gameObject.layer = Constants.Layer_Stamps;
        widget.gameObject.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
        // The trash fade runs from 1 to 0 over 0.3 seconds and stays disabled until played.
        if (stamp.CanBeDeleted)
        {
            TweenAlpha fade = widget.gameObject.AddComponent<TweenAlpha>();
            fade.from = 1f;
            fade.to = 0f;
            fade.duration = 0.3f;
            fade.enabled = false;
            stamp.TrashTweener = fade;
        }
        return widget;
    }

    /// <summary>
    /// A fade-in tween (0 to 1 in 0.3 s) of the panel on go, waiting to be played.
    /// </summary>
    private static TweenAlpha Fade(GameObject go)
    {
        // Every caller adds a UIPanel to go before calling this.
        TweenAlpha tween = go.AddComponent<TweenAlpha>();
        tween.from = 0f;
        tween.to = 1f;
        tween.duration = 0.3f;
        tween.enabled = false;
        return tween;
    }

    /// <summary>
    /// A library panel with its close zone and, if it checks locks, its lock screen (hidden until a
    /// lock is read) with the unlock button.
    /// </summary>
    private static T Library<T>(GameObject parent, string name, LibraryController libs, bool locks) where T : ALibrary
    {
        GameObject go = Make.Child(parent, name);
        go.AddComponent<UIPanel>();
        T library = go.AddComponent<T>();
        library.LibraryFoldTweener = Fade(go);
        // The close zone is a button with empty text whose click calls DisableAllLibraries on the
        // shared LibraryController.
        library.CloseZone = Make.Button(go, "CloseZone", "", libs, "DisableAllLibraries").gameObject;
        if (locks)
        {
            // The lock screen is made with the false flag and points back at its library; its
            // unlock button text comes from the UILabel on the button's own object.
            GameObject lockObject = Make.Child(go, "LockScreen", false);
            LockScreenController lockScreen = lockObject.AddComponent<LockScreenController>();
            lockScreen.LibraryHolder = library;
            lockScreen.LockLabel = Make.Label(lockObject, "LockLabel");
            UIButton unlock = Make.Button(lockObject, "BtnUnlock", "", lockScreen, "OnClick_UnlockButton");
            lockScreen.ButtonObject = unlock.gameObject;
            lockScreen.UnlockButtonLabel = unlock.GetComponent<UILabel>();
            library.LockScreen = lockScreen;
        }
        return library;
    }

    /// <summary>
    /// A scroll view holding a grid of the given columns (0: one row) and cell size.
    /// </summary>
    private static UIGrid Grid(GameObject parent, string name, int columns, float cell)
    {
        UIGrid grid = Make.Add<UIGrid>(parent, name);
        grid.gameObject.AddComponent<UIScrollView>();
        // columns goes straight into maxPerLine, and the single cell value sets both width and
        // height, so cells are square.
        grid.maxPerLine = columns;
        grid.cellWidth = cell;
        grid.cellHeight = cell;
        return grid;
    }

    /// <summary>
    /// A list entry prefab: a radio-style button whose click dispatches the entry's index.
    /// </summary>
    private static T Entry<T>(string name) where T : Component
    {
        GameObject go = Make.Root(name, false);
        UIButton button = go.AddComponent<UIButton>();
        button.normalSprite = "btn_entry";
        button.pressedSprite = "btn_entry_on";
        // The UIEventDispatcher is added and wired in one step, before the entry's own component T
        // is added and returned.
        Make.Wire(go, go.AddComponent<UIEventDispatcher>(), "Dispatch");
        // The returned component's name is its GameObject's name, so Asset registers the entry as
        // Studio/ followed by that name.
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Builds a stamp list entry on the Entry base with a frame sprite and a UITexture for the
    /// stamp; used for both stamps and characters.
    /// </summary>
    private static SpriteStampTemplate StampTemplate(string name)
    {
        SpriteStampTemplate template = Entry<SpriteStampTemplate>(name);
        template.TargetFrame = Make.Sprite(template.gameObject, "Frame", "stamp_cell");
        template.Stamp = Make.Add<UITexture>(template.gameObject, "Stamp");
        return template;
    }

    /// <summary>
    /// Makes a finished prefab an asset (Studio/name), as a prefab the inspector points at.
    /// </summary>
    private static T Asset<T>(T prefab) where T : Component
    {
        // prefab.name is the GameObject's name, so a stamp built as TextStamp is found at
        // Studio/TextStamp.
        Player.RegisterPrefab("Studio/" + prefab.name, prefab.gameObject);
        return prefab;
    }

    /// <summary>
    /// The sample packages the package lists name, at Packages/[kind]Packages/[name]/package.
    /// </summary>
    public static void RegisterPackages()
    {
        // Pack i gets three frames of side 64, 80 and 96 times i, so StampPack01 holds 64, 80, 96
        // and StampPack02 holds 128, 160, 192.
        for (int i = 1; i <= 2; i++)
        {
            SpriteStampPackage stampPack = NewPackage<SpriteStampPackage>("SpriteStampPackages", "StampPack0" + i);
            stampPack.CategoryIconTexture = new Texture2D(32, 32);
            for (int size = 64; size <= 96; size += 16)
            {
                stampPack.Frames.Add(new Texture2D(size * i, size * i));
            }
        }

        FramePackage framePack = NewPackage<FramePackage>("FramePackages", "FramePack01");
        framePack.CategoryIconTexture = new Texture2D(32, 32);
        // The frame list begins with a null entry ahead of two textures, 128 by 72 and 256 by 144.
        framePack.Frames.Add(null);
        framePack.Frames.Add(new Texture2D(128, 72));
        framePack.Frames.Add(new Texture2D(256, 144));

        TextFontPackage fontPack = NewPackage<TextFontPackage>("FontPackages", "FontPack01");
        fontPack.Fonts.Add(new Font { name = "Rounded" });
        fontPack.Fonts.Add(new Font { name = "Brush" });

        TextColorPackage colorPack = NewPackage<TextColorPackage>("TextColorPackages", "ColorPack01");
        colorPack.Colors.AddRange(new[] { Color.white, Color.red, Color.yellow });

        PenPackage penPack = NewPackage<PenPackage>("PenPackages", "PenPack01");
        penPack.CategoryIconTexture = new Texture2D(32, 32);
        PenPackage.PenPackageElement pen = new PenPackage.PenPackageElement();
        // The single pen element pairs a material on the Unlit/Transparent shader with three
        // colours.
        pen.PenMaterial = new Material(Shader.Find("Unlit/Transparent"));
        pen.Colors.AddRange(new[] { Color.red, Color.yellow, Color.white });
        penPack.PackageElements.Add(pen);

        SpriteCharacterModelPackage charaPack = NewPackage<SpriteCharacterModelPackage>("CharacterModelPackages", "CharaPack01");
        // Two characters, Chara01 and Chara02, with textures 101 and 102 pixels square.
        for (int i = 1; i <= 2; i++)
        {
            SpriteCharacterModelPackage.CharacterFrame chara = new SpriteCharacterModelPackage.CharacterFrame();
            chara.ModelStamp = new SpriteCharacterModelPackage.CharacterModelStamp();
            chara.ModelStamp.ProductID = "Chara0" + i;
            chara.ModelStamp.StampModelTexture = new Texture2D(100 + i, 100 + i);
            charaPack.Frames.Add(chara);
        }
    }

    /// <summary>
    /// Each package is a root whose ProductID equals its object name, registered at
    /// Packages/kind/name/ followed by Constants.PackageObjName, for example
    /// Packages/FramePackages/FramePack01/ and then that name.
    /// </summary>
    private static T NewPackage<T>(string kind, string name) where T : Package
    {
        GameObject go = Make.Root(name, false);
        T package = go.AddComponent<T>();
        package.ProductID = name;
        Player.RegisterPrefab("Packages/" + kind + "/" + name + "/" + Constants.PackageObjName, go);
        return package;
    }

    /// <summary>
    /// The placed stamps as the screen shows them: each active stamp's screen position, width,
    /// scale and angle, a text stamp's font and colour too; then the pen's stroke count.
    /// </summary>
    public static string Stamps()
    {
        // Returns an empty string when there is no studio scene controller or no stamp manager
        // instance.
        StudioSceneController scene = UnityEngine.Object.FindObjectOfType<StudioSceneController>();
        if (scene == null || !StudioStampManager.HasInstance())
        {
            return "";
        }
        StringBuilder sb = new StringBuilder("stamps:\n");
        foreach (Stamp stamp in StudioStampManager.GetInstance.Stamps)
        {
            // Destroyed (null) and inactive stamps are left out.
            if (stamp == null || !stamp.gameObject.activeSelf)
            {
                continue;
            }
            Transform shown = stamp.StampTransform;
            // Viewport coordinates run from 0 to 1, so multiplying by the screen size gives
            // pixels: a stamp at viewport (0.5, 0.25) on a 1920 by 1080 screen prints at (960,
            // 270).
            Vector3 v = scene.PicCamera.WorldToViewportPoint(shown.position);
            // Reads the rotation as a turn about z, 2·atan2(z, w) in degrees; for a 270° turn z =
            // sin 135° and w = cos 135°, so atan2 gives 135° and doubling gives 270°.
            double angle = 2.0 * Math.Atan2(shown.localRotation.z, shown.localRotation.w) * 180.0 / Math.PI;
            // Doubling atan2's range gives (-360, 360], so one wrap into (-180, 180] is enough:
            // 270 becomes -90. Adding 0.0 turns a rounded -0 into +0 so it prints as 0.
            angle = Math.Round(angle > 180.0 ? angle - 360.0 : angle <= -180.0 ? angle + 360.0 : angle) + 0.0;
            TextStamp text = stamp as TextStamp;
            // The face is the label for a text stamp, StampTexture for a sprite stamp and Texture
            // otherwise; any other stamp type must be a TextureStamp or the cast throws.
            UIWidget face = text != null ? text.Label : stamp is SpriteStamp ? ((SpriteStamp)stamp).StampTexture : (UIWidget)((TextureStamp)stamp).Texture;
            // Invariant culture keeps dots as decimal points whatever the device locale; x and y
            // round to whole pixels and scale to two places.
            sb.AppendFormat(CultureInfo.InvariantCulture, "  {0} at ({1:0}, {2:0}) width {3} scale {4:0.00} angle {5:0}",
                stamp.name, v.x * Screen.width, v.y * Screen.height, face.width, shown.localScale.x, angle);
            if (text != null)
            {
                Color c = text.Label.color;
                // Colour channels print to two places, and a label with no TrueType font prints
                // none.
                sb.AppendFormat(CultureInfo.InvariantCulture, " font {0} colour ({1:0.00}, {2:0.00}, {3:0.00})",
                    text.Label.trueTypeFont != null ? text.Label.trueTypeFont.name : "none", c.r, c.g, c.b);
            }
            sb.Append('\n');
        }
        // The stroke count is 0 when no PenController instance exists.
        sb.AppendLine("pen strokes: " + (PenController.HasInstance() ? PenController.GetInstance.PenTextures.Count : 0));
        return sb.ToString();
    }
}
