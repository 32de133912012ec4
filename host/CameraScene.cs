/*
 * Builds the camera scene's object tree in code and registers it with the player, together with
 * three prefabs and two model packages. The prefabs are registered under the same paths that Build
 * and Library later pass to Resources.Load, so Register has to run before Build. Build creates
 * every object under inactive roots, points each button at a public method by name through
 * OnClickWiring, and activates the roots last. Models reports where each placed model stands on
 * screen for the printer. TweenFinishedWiring hands the end of the intro mask fade to the flowers'
 * LaunchIntro.
 */
using System;
using System.Globalization;
using System.Text;
using FastGesture;
using UnityEngine;

/// <summary>
/// The camera scene: the camera feed and its buttons, the model manager with its gestures and trash,
/// the model library, the tool tips, the photo preview, the manual, the intro mask and flowers, the
/// buy and medal shop menus; and the model containers, packages and models it loads.
/// </summary>
public static class CameraScene
{
    /// <summary>
    /// Each path is used twice: once as a registration key in Register, and once as a
    /// Resources.Load path in Build or Library. Both uses must stay identical.
    /// </summary>
    private const string ContainerPath = "Prefabs/Camera/ModelContainer";
    private const string CategoryPath = "Prefabs/Camera/ModelCategory";
    private const string TemplatePath = "Prefabs/Camera/ModelTemplate";

    /// <summary>
    /// The scene, the prefab assets it references, and the model packages (Packages/ModelPackages/)
    /// with their models (CameraModels/name/Model).
    /// </summary>
    public static void Register()
    {
        // Build is passed as the scene's builder and is not called here.
        Player.RegisterScene(Constants.Scene_Camera, Build);
        Player.RegisterPrefab(ContainerPath, ModelContainer());
        Player.RegisterPrefab(CategoryPath, ModelCategory());
        Player.RegisterPrefab(TemplatePath, ModelTemplate());
        // Each Model call registers its own prefab before the package that lists it is built.
        // Model01 and Model02 go into ModelPack01, and Model03 goes into ModelPack02.
        Package("ModelPack01", Model("Model01"), Model("Model02"));
        Package("ModelPack02", Model("Model03"));
    }

    public static void Build()
    {
        // UIRoot clears Make.SceneRoots, so it must come before the Make.Root calls for the camera
        // and the spawn point. If it came after, those two roots would drop out of the printed
        // list.
        GameObject root = Make.UIRoot();
        GameObject mainCamera = Make.Root("Main Camera");
        mainCamera.AddComponent<Camera>();
        // At z -10 the camera looks along its default +z toward the origin, where models spawn 3
        // units below centre.
        mainCamera.transform.position = new Vector3(0f, 0f, -10f);
        GameObject spawnPoint = Make.Root("ModelSpawnPoint");
        spawnPoint.transform.position = new Vector3(0f, -3f, 0f);

        // Every controller shares this one object, which is also the gesture recognizers' message
        // target. Gesture messages therefore reach all of these components.
        GameObject controllers = Make.Child(root, "CameraSceneController");
        CameraToolTipController tips = controllers.AddComponent<CameraToolTipController>();
        CameraSceneController scene = controllers.AddComponent<CameraSceneController>();
        CameraSceneUIController ui = controllers.AddComponent<CameraSceneUIController>();
        NavMenuManager nav = controllers.AddComponent<NavMenuManager>();
        controllers.AddComponent<InputManager>();
        MultiModelManager models = controllers.AddComponent<MultiModelManager>();
        CameraController camera = controllers.AddComponent<CameraController>();

        camera.TextureObj = Make.Add<UITexture>(root, "CameraTexture");
        Camera2DTextureController overlay = Make.Add<Camera2DTextureController>(root, "Camera2DTexture");
        // Three blank textures with different aspect ratios. The first one is shown when the scene
        // starts.
        overlay.Textures = new Texture[] { new Texture2D(160, 90), new Texture2D(90, 90), new Texture2D(120, 90) };
        overlay.textureObj = Make.Add<UITexture>(overlay.gameObject, "Texture2D");
        overlay.textureObj.mainTexture = overlay.Textures[0];
        Make.Button(overlay.gameObject, "BtnTexturePrev", "<", overlay, "OnPressPrev");
        Make.Button(overlay.gameObject, "BtnTextureNext", ">", overlay, "OnPressNext");

        // The shutter and switch buttons get BoxColliders, which are collected in the camera
        // controller's list.
        camera.CameraButtonColliders.Add(Make.Button(root, "BtnShutter", "Take a photo", camera, "OnClickPic").gameObject.AddComponent<BoxCollider>());
        camera.CameraButtonColliders.Add(Make.Button(root, "BtnSwitch", "Switch camera", camera, "OnClickSwitch").gameObject.AddComponent<BoxCollider>());
        Make.Button(root, "BtnBack", "Back", camera, "OnClickBack");
        Make.Button(root, "BtnModelLibrary", "Characters", models, "OnClick_ModelLibrary");
        Make.Button(root, "BtnInputMode", "Tilt / touch", models, "OnClick_SwitchInputMode");
        Make.Button(root, "BtnPrevAnim", "Previous pose", models, "OnClick_PrevAnim");
        Make.Button(root, "BtnNextAnim", "Next pose", models, "OnClick_NextAnim");
        Make.Button(root, "BtnReset", "Clear", models, "OnClick_Reset");
        Make.Button(root, "BtnManual", "How to play", scene, "OnClick_Manual");
        // Holding a press over the 150-unit box at (565, -285) calls OnHoverIn_Trash on the model
        // manager. Leaving the box, or releasing the press, calls OnHoverOut_Trash.
        Make.Trash(root, "icon_trash", models, new Vector3(565f, -285f, 0f), 150f);

        GameObject gestures = Make.Child(controllers, "Gestures");
        // Each of these five recognizers keeps its default finger count and message names, and all
        // of them message the controllers object.
        foreach (GestureRecognizer recognizer in new GestureRecognizer[] { gestures.AddComponent<DragRecognizer>(), gestures.AddComponent<PinchRecognizer>(), gestures.AddComponent<TwistRecognizer>(), gestures.AddComponent<LongPressRecognizer>(), gestures.AddComponent<TapRecognizer>() })
        {
            recognizer.EventMessageTarget = controllers;
        }
        // A second drag recognizer needs two fingers and sends FG_OnDoubleDrag. This keeps its
        // events apart from the one-finger drag above.
        DragRecognizer doubleDrag = gestures.AddComponent<DragRecognizer>();
        doubleDrag.RequiredFingerCount = 2;
        doubleDrag.EventMessageName = "FG_OnDoubleDrag";
        doubleDrag.EventMessageTarget = controllers;

        // This load needs the container prefab that Register put under ContainerPath.
        models.ModelContainerPrefab = ((GameObject)Resources.Load(ContainerPath)).GetComponent<Camera3DModelContainer>();
        models.DefaultModelTransform = spawnPoint.transform;
        // At most three models can be placed at once.
        models.MaxModelCount = 3;
        models.ModelLibrary = Library(root, ui);

        GameObject tip = Make.Child(root, "ToolTip");
        tip.AddComponent<UIPanel>();
        // Like every Fade, this tween starts disabled and held at its from value, so the tip
        // starts at alpha 0.
        tips.ToolTipTweener = Fade(tip, 0f, 1f, 0.3f);
        tips.TipLabel = Make.Label(tip, "TipLabel");

        // The flash starts inactive. Its tween runs from full white to clear over 0.3 seconds.
        GameObject flash = Make.Child(root, "Flash", false);
        flash.AddComponent<UIPanel>();
        Make.Sprite(flash, "White", "white");
        camera.FlashTween = Fade(flash, 1f, 0f, 0.3f);
        camera.PicPreviewController = Preview(root);

        FlowerEffects flowers = Make.Add<FlowerEffects>(root, "FlowerEffects");
        flowers.Flowers = Make.Child(flowers.gameObject, "Flowers");
        flowers.Flowers.AddComponent<UIPanel>();
        Make.Sprite(flowers.Flowers, "Flower", "flower");
        flowers.FlowerTweeners = new UITweener[] { Fade(flowers.Flowers, 0f, 1f, 0.5f) };

        // The mask starts inactive and fades from 1 to 0 over one second.
        scene.FGIntroMask = Make.Child(root, "IntroMask", false);
        scene.FGIntroMask.AddComponent<UIPanel>();
        Make.Sprite(scene.FGIntroMask, "Mask", "intro_mask");
        scene.FGIntroMaskTweeners = new UITweener[] { Fade(scene.FGIntroMask, 1f, 0f, 1f) };
        // When that fade ends, the flowers' LaunchIntro runs, so the intro follows the mask.
        TweenFinishedWiring introEnd = scene.FGIntroMask.AddComponent<TweenFinishedWiring>();
        introEnd.Tweener = scene.FGIntroMaskTweeners[0];
        introEnd.Target = flowers;
        introEnd.Method = "LaunchIntro";

        GameObject manual = Make.Child(root, "Manual");
        manual.AddComponent<UIPanel>();
        // Unlike the photo preview window, the manual's AutoDisable is not stored in any field.
        manual.AddComponent<AutoDisable>();
        scene.ManualTweener = Fade(manual, 0f, 1f, 0.3f);
        Make.Label(manual, "ManualText", "Add characters with the character button, drag to move, pinch to resize, twist to turn, drop on the trash to remove, then take a photo.");
        Make.Button(manual, "BtnManualClose", "Close", scene, "OnClick_CloseManual");

        nav.Background = Make.Sprite(root, "Background", "menu_bg").gameObject;
        // The menu navigator's base depth is 5, and its transitions take 0.3 seconds.
        nav.BaseDepth = 5;
        nav.AnimDuration = 0.3f;
        Menus(Make.Child(root, "Menus"), ui, nav);

        // UISpace runs after the tree is complete. It scales the root and takes the camera from
        // the root's first child, which is the UICamera that UIRoot made, so that child must stay
        // first.
        camera.UICamera = Make.UISpace(root);
        // The UI root is activated last, so that the cameras and the spawn point already exist
        // when its components wake.
        mainCamera.SetActive(true);
        spawnPoint.SetActive(true);
        root.SetActive(true);
    }

    /// <summary>
    /// The model library with its close zone and lock screen; closed (folded to alpha 0) at start.
    /// </summary>
    private static ModelLibrary Library(GameObject root, CameraSceneUIController ui)
    {
        GameObject go = Make.Child(root, "ModelLibrary");
        go.AddComponent<UIPanel>();
        ModelLibrary library = go.AddComponent<ModelLibrary>();
        // The library fades from 0 to 1. Held at its start, it begins closed.
        library.LibraryFoldTweener = Fade(go, 0f, 1f, 0.3f);
        // The close zone is a button under the scene root, not under the library, and it starts
        // hidden.
        library.CloseZone = Make.Button(root, "LibraryCloseZone", "Close", library, "CloseLibrary").gameObject;
        library.CloseZone.SetActive(false);
        library.UIController = ui;
        library.ModelCategoryScrollView = Make.Add<UIScrollView>(go, "CategoryScrollView");
        library.ModelCategoryGrid = Make.Add<UIGrid>(library.ModelCategoryScrollView.gameObject, "CategoryGrid");
        library.ModelCategoryPrefab = ((GameObject)Resources.Load(CategoryPath)).GetComponent<ModelCategory>();
        library.ModelScrollView = Make.Add<UIScrollView>(go, "ModelScrollView");
        library.ModelLibraryGrid = Make.Add<UIGrid>(library.ModelScrollView.gameObject, "ModelGrid");
        // One model per line in the model grid.
        library.ModelLibraryGrid.maxPerLine = 1;
        library.ModelTemplatePrefab = ((GameObject)Resources.Load(TemplatePath)).GetComponent<ModelTemplate>();

        LockScreenController lockScreen = Make.Add<LockScreenController>(go, "LockScreen");
        lockScreen.LockLabel = Make.Label(lockScreen.gameObject, "LockLabel");
        // The unlock button has no caption here. Make.Button puts a UILabel on the button object
        // itself, which the next line fetches as the button's label.
        lockScreen.ButtonObject = Make.Button(lockScreen.gameObject, "BtnUnlockPackage", "", lockScreen, "OnClick_UnlockButton").gameObject;
        lockScreen.UnlockButtonLabel = lockScreen.ButtonObject.GetComponent<UILabel>();
        lockScreen.LibraryHolder = library;
        // The lock screen and the library hold references to each other.
        library.LockScreen = lockScreen;
        return library;
    }

    /// <summary>
    /// The photo preview: its window (hidden by the controller's Awake) with the picture and the
    /// save, discard and edit buttons.
    /// </summary>
    private static PicPreviewController Preview(GameObject root)
    {
        PicPreviewController preview = Make.Add<PicPreviewController>(root, "PicPreview");
        GameObject window = Make.Child(preview.gameObject, "PreviewWindow");
        window.AddComponent<UIPanel>();
        preview.VisualTweener = Fade(window, 0f, 1f, 0.3f);
        // The window's AutoDisable is kept as the preview's Disabler.
        preview.Disabler = window.AddComponent<AutoDisable>();
        preview.TextureObj = Make.Add<UITexture>(window, "PreviewTexture");
        // The picture has its own fade, separate from the window's fade.
        preview.TextureTweener = Fade(preview.TextureObj.gameObject, 0f, 1f, 0.3f);
        Make.Button(window, "BtnSave", "Save", preview, "OnClick_Save");
        Make.Button(window, "BtnDiscard", "Discard", preview, "OnClick_Discard");
        Make.Button(window, "BtnEdit", "Edit", preview, "OnClick_Edit");
        return preview;
    }

    /// <summary>
    /// The menus CameraSceneUIController opens: the character buy menu and the medal shop's age
    /// check, reminder, product list and confirmation.
    /// </summary>
    private static void Menus(GameObject menus, CameraSceneUIController ui, NavMenuManager nav)
    {
        // This buy menu is created inactive and is shown through the navigator.
        NavMenuModelBuyTop buy = Make.Menu<NavMenuModelBuyTop>(menus, "ModelBuyMenu", "Unlock with medals");
        buy.Parent = nav;
        buy.PreviewModel = Make.Add<UITexture>(buy.gameObject, "PreviewModel");
        buy.PriceLabel = Make.Label(buy.gameObject, "PriceLabel");
        buy.MedalCountLabel = Make.Label(buy.gameObject, "MedalCountLabel");
        buy.MedalCountLabelFrom = Make.Label(buy.gameObject, "MedalCountLabelFrom");
        buy.MedalCountLabelTo = Make.Label(buy.gameObject, "MedalCountLabelTo");
        buy.BuyButton = Make.Button(buy.gameObject, "BtnShopBuy", "Buy", buy, "OnClickBuyButton");
        // Get medals opens the UI controller's age check, the first of the medal shop menus.
        Make.Button(buy.gameObject, "BtnMedalAdd", "Get medals", ui, "ShowAgeConfirmMenu");
        Make.Button(buy.gameObject, "BtnModelBuyClose", "Close", nav, "HideMenu");
        // The buy menu is handed to the UI controller as its DeviceMenu.
        ui.DeviceMenu = buy;

        (ui.AgeConfirmMenu, ui.AgeConfirmAgainMenu, ui.PurchaseMenu, ui.PurchaseConfirmMenu) = Make.MedalShopMenus(menus, nav, ui);
    }

    /// <summary>
    /// A fade of the panel or widget on go, stopped at its start value.
    /// </summary>
    private static TweenAlpha Fade(GameObject go, float from, float to, float duration)
    {
        // The tween is reset before it is disabled, so the object sits at its from value until the
        // tween is enabled. For example, Fade(flash, 1, 0, 0.3) holds the flash opaque.
        TweenAlpha tween = go.AddComponent<TweenAlpha>();
        tween.from = from;
        tween.to = to;
        tween.duration = duration;
        tween.ResetToBeginning();
        tween.enabled = false;
        return tween;
    }

    /// <summary>
    /// A pooled model container (on the clickable layer, its Rigidbody found from the model's
    /// collider): the target the gestures move, the holder that follows it and holds the model,
    /// the loader with its spawn and destroy effects, the controller and the selection box.
    /// </summary>
    private static GameObject ModelContainer()
    {
        // A prefab root, so it stays inactive and is not added to the scene roots.
        GameObject root = Make.Root("ModelContainer", false);
        // The clickable layer is put on the container root, not on the model.
        root.layer = Constants.Layer_Camera3DClickable;
        root.AddComponent<Rigidbody>();
        Camera3DModelContainer container = root.AddComponent<Camera3DModelContainer>();
        container.TargetTransform = Make.Child(root, "TargetTransform").transform;
        container.ModelHolder = Make.Child(root, "ModelHolder").transform;
        container.ModelLoader = root.AddComponent<Camera3DModelLoader>();
        // Loaded models are parented under the holder, which the controller moves toward the
        // target transform.
        container.ModelLoader.ModelParent = container.ModelHolder;
        container.ModelLoader.SpawnParticle = Make.Add<ParticleSystem>(root, "SpawnFX");
        container.ModelLoader.DestroyParticle = Make.Add<ParticleSystem>(root, "DestroyFX");
        Camera3DModelController controller = root.AddComponent<Camera3DModelController>();
        controller.modelLoader = container.ModelLoader;
        controller.ModelHolder = container.ModelHolder;
        controller.TargetTransform = container.TargetTransform;
        // The selection box is a child of the holder, so it follows the model. It starts hidden.
        controller.ColliderVisual = Make.Child(container.ModelHolder.gameObject, "ColliderVisual", false);
        // A scale speed of 0.01 per gesture unit.
        controller.ScaleSpeed = 0.01f;
        container.ModelController = controller;
        return root;
    }

    /// <summary>
    /// A category button of the library (a click raises its dispatcher).
    /// </summary>
    private static GameObject ModelCategory()
    {
        GameObject root = Make.Root("ModelCategory", false);
        UIButton button = root.AddComponent<UIButton>();
        // The category button swaps to the _on sprite while pressed.
        button.normalSprite = "btn_category";
        button.pressedSprite = "btn_category_on";
        ModelCategory category = root.AddComponent<ModelCategory>();
        // A click on the category calls the Dispatch method of the dispatcher on the same object.
        Make.Wire(root, root.AddComponent<UIEventDispatcher>(), "Dispatch");
        category.CategoryIcon = Make.Add<UITexture>(root, "CategoryIcon");
        return root;
    }

    /// <summary>
    /// A model of the library: its name and price; the choose button (raising the dispatcher) in
    /// the open container, the unlock button in the lock container that covers a locked model.
    /// </summary>
    private static GameObject ModelTemplate()
    {
        GameObject root = Make.Root("ModelTemplate", false);
        ModelTemplate template = root.AddComponent<ModelTemplate>();
        UIEventDispatcher dispatcher = root.AddComponent<UIEventDispatcher>();
        template.ModelIcon = Make.Add<UITexture>(root, "ModelIcon");
        template.ModelName = Make.Label(root, "ModelName");
        template.ModelPrice = Make.Label(root, "ModelPrice");
        // Both containers start inactive, so neither the choose button nor the unlock button shows
        // until one is switched on.
        template.DesideIAPContainer = Make.Child(root, "OpenContainer", false);
        Make.Button(template.DesideIAPContainer, "BtnChoose", "Choose", dispatcher, "Dispatch");
        template.LockIAPContainer = Make.Child(root, "LockContainer", false);
        Make.Sprite(template.LockIAPContainer, "LockIcon", "icon_lock");
        Make.Button(template.LockIAPContainer, "BtnUnlockModel", "Unlock", template, "OnClick_Unlock");
        return root;
    }

    /// <summary>
    /// A model (blank art) registered under CameraModels/name/Model: its collider box standing on
    /// its origin, the animated body with its effect, a shadow and a preview picture.
    /// </summary>
    private static ModelInfos Model(string name)
    {
        GameObject root = Make.Root(name, false);
        ModelInfos info = root.AddComponent<ModelInfos>();
        // The product ID is the model's name. Models reports it as the model's label.
        info.ProductID = name;
        // Three animations per model.
        info.AnimationCount = 3;
        info.BoxCollider = root.AddComponent<BoxCollider>();
        // A centre at y 4 with height 8 spans y 0 to 8, so the box stands on the model's origin.
        info.BoxCollider.center = new Vector3(0f, 4f, 0f);
        info.BoxCollider.size = new Vector3(4f, 8f, 2f);
        GameObject body = Make.Child(root, "Body");
        info.Animator = body.AddComponent<Animator>();
        AnimationFXEvent.FXDefinition fx = new AnimationFXEvent.FXDefinition();
        fx.FX = Make.Add<ParticleSystem>(body, "FX");
        // The particle system is placed in the AnimationFXEvent's fx list as its single entry.
        body.AddComponent<AnimationFXEvent>().fxList.Add(fx);
        info.ShadowObj = Make.Child(root, "Shadow");
        info.PreviewTexture = new Texture2D(256, 256);
        // The prefab is registered under the path the loader builds from the name, for example
        // GetModelPath("Model01").
        Player.RegisterPrefab(Camera3DModelLoader.GetModelPath(name), root);
        return info;
    }

    /// <summary>
    /// A model package (Packages/ModelPackages/name/package), sold as the shop item of its name.
    /// </summary>
    private static void Package(string name, params ModelInfos[] models)
    {
        // Every package root is named package. Its name is given by its registration path below.
        GameObject root = Make.Root("package", false);
        ModelPackage package = root.AddComponent<ModelPackage>();
        package.ProductID = name;
        package.CategoryIconTexture = new Texture2D(64, 64);
        // The models are listed in the order they were passed, which becomes the package's model
        // list order.
        foreach (ModelInfos model in models)
        {
            ModelPackage.ModelDescription description = new ModelPackage.ModelDescription();
            description.Model = model;
            description.ModelIcon = new Texture2D(64, 64);
            // Reads the GameObject name that Model gave it, which equals the model's name.
            description.ModelName = model.name;
            package.Models.Add(description);
        }
        // For example, ModelPack01 is registered as Packages/ModelPackages/ModelPack01/ followed
        // by Constants.PackageObjName.
        Player.RegisterPrefab("Packages/ModelPackages/" + name + "/" + Constants.PackageObjName, root);
    }

    /// <summary>
    /// The placed models as the camera shows them, one a line: where they stand on the screen
    /// (pixels), scale, facing (degrees), animation state, selection box and shadow.
    /// </summary>
    public static string Models()
    {
        // Returns one line per visible placed model.
        StringBuilder sb = new StringBuilder();
        Camera cam = Camera.main;
        // FindObjectsOfTypeAll also returns inactive objects, including the inactive prefab
        // container. The activeSelf check below leaves these out.
        foreach (Camera3DModelContainer c in Resources.FindObjectsOfTypeAll(typeof(Camera3DModelContainer)))
        {
            ModelInfos info = c.ModelLoader.LoadedModelInfos;
            // A container is skipped if there is no main camera, if the container is inactive, if
            // no model is loaded, or if the model's animated body is hidden.
            if (cam == null || !c.gameObject.activeSelf || info == null || !info.Animator.gameObject.activeSelf)
            {
                continue;
            }
            // Viewport coordinates run from 0 to 1 and are scaled by the screen size. For example,
            // x 0.5 on a 1280-pixel-wide screen prints 640.
            Vector3 v = cam.WorldToViewportPoint(c.ModelHolder.position);
            Vector3 f = c.ModelHolder.forward;
            sb.AppendFormat(CultureInfo.InvariantCulture, "  {0} at ({1:0}, {2:0}) scale {3:0.00} facing {4:0} state {5}{6}{7}\n",
                info.ProductID, v.x * Screen.width, v.y * Screen.height, c.ModelHolder.localScale.x,
                Math.Round(Math.Atan2(f.x, f.z) * 180.0 / Math.PI) + 0.0, info.Animator.GetInteger("State"),
                c.ModelController.IsColliderVisible ? " selected" : "", info.ShadowObj.activeSelf ? " shadow" : "");
        }
        // With no visible models the result is empty, so the printer adds no header.
        return sb.Length > 0 ? "models:\n" + sb : "";
    }
}

/// <summary>
/// The On Finished list of a tweener as the inspector sets it: when the tween has played to its
/// end, Method is called on Target.
/// </summary>
public class TweenFinishedWiring : MonoBehaviour
{
    public UITweener Tweener;
    public Component Target;
    public string Method;
    /// <summary>
    /// Records whether the tweener was enabled as of the last frame.
    /// </summary>
    private bool playing;

    private void LateUpdate()
    {
        // A tweener that was enabled last frame and is disabled now counts as finished, and the
        // method is called once.
        if (playing && !Tweener.enabled)
        {
            OnClickWiring.Call(Target, Method);
        }
        // The state is updated after the check, so one transition fires only once and a replay can
        // fire again.
        playing = Tweener.enabled;
    }
}
