using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Building helpers for the scene and prefab builders. Objects are made under an inactive root, so
/// no message runs until the builder activates it, as Unity deserializes a scene.
/// </summary>
public static class Make
{
    private const float CameraDistance = 10000f;

    /// <summary>
    /// The roots the last scene builder made, for the screen printer and the tap lookup.
    /// </summary>
    public static readonly List<GameObject> SceneRoots = new List<GameObject>();

    /// <summary>
    /// An inactive root; a scene root is remembered, a prefab root is not.
    /// </summary>
    public static GameObject Root(string name, bool sceneRoot = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (sceneRoot)
        {
            SceneRoots.Add(go);
        }
        return go;
    }

    /// <summary>
    /// The NGUI root of a scene: a root with its UI camera.
    /// </summary>
    public static GameObject UIRoot()
    {
        SceneRoots.Clear();
        GameObject root = Root("UI Root");
        GameObject cam = Child(root, "UICamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<UICamera>();
        return root;
    }

    /// <summary>
    /// NGUI's root scale (the screen is 2 units high; set once the scene is built) and its UI
    /// camera, set far off with a narrow view so that, like NGUI's orthographic camera, it sees the
    /// layered UI flat. Returns the camera.
    /// </summary>
    public static Camera UISpace(GameObject root)
    {
        root.transform.localScale = Vector3.one * (2f / Constants.TargetHeight);
        foreach (Transform child in root.transform)
        {
            Camera cam = child.GetComponent<Camera>();
            cam.transform.position = new Vector3(0f, 0f, -CameraDistance);
            cam.fieldOfView = (float)(2.0 * System.Math.Atan(1.0 / CameraDistance) * 180.0 / System.Math.PI);
            return cam;
        }
        return null;
    }

    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    public static UILabel Label(GameObject parent, string name, string text = "")
    {
        UILabel label = Add<UILabel>(parent, name);
        label.text = text;
        return label;
    }

    public static UISprite Sprite(GameObject parent, string name, string spriteName)
    {
        UISprite sprite = Add<UISprite>(parent, name);
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// The trash: a box of the given size that tells target when a held finger enters or leaves it.
    /// </summary>
    public static void Trash(GameObject parent, string spriteName, Component target, Vector3 position, float size)
    {
        UISprite trash = Sprite(parent, "Trash", spriteName);
        trash.transform.localPosition = position;
        trash.gameObject.AddComponent<BoxCollider>().size = new Vector3(size, size, 1f);
        HoverWiring hover = trash.gameObject.AddComponent<HoverWiring>();
        hover.Target = target;
        hover.Over = "OnHoverIn_Trash";
        hover.Out = "OnHoverOut_Trash";
    }

    /// <summary>
    /// A button with its caption; a click calls target's method, as the inspector's On Click list.
    /// </summary>
    public static UIButton Button(GameObject parent, string name, string text, Component target, string method)
    {
        GameObject go = Child(parent, name);
        UIButton button = go.AddComponent<UIButton>();
        go.AddComponent<UILabel>().text = text;
        Wire(go, target, method);
        return button;
    }

    /// <summary>
    /// Records the inspector wiring of a clickable object: its OnClick calls target's method.
    /// </summary>
    public static void Wire(GameObject go, Component target, string method)
    {
        OnClickWiring wiring = go.AddComponent<OnClickWiring>();
        wiring.Target = target;
        wiring.Method = method;
    }

    /// <summary>
    /// An NGUI menu panel, inactive until NavMenuManager shows it, with its title (if any).
    /// </summary>
    public static T Menu<T>(GameObject parent, string name, string title = null) where T : ANavMenu
    {
        GameObject go = Child(parent, name, false);
        go.AddComponent<UIPanel>();
        if (title != null)
        {
            Label(go, "Title", title);
        }
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The medal shop's menus as each scene's UI controller (ui) opens them: the age check, the
    /// reminder for under 20s (its OK calls ui's ShowPurchaseMenu), the shop and its confirmation.
    /// </summary>
    public static (ANavMenu, ANavMenu, ANavMenu, NavMenuPurchaseConfirm) MedalShopMenus(GameObject menus, NavMenuManager nav, Component ui)
    {
        NavMenuAgeConfirm age = Menu<NavMenuAgeConfirm>(menus, "AgeConfirmMenu", "How old are you?");
        Button(age.gameObject, "BtnUnder16", "15 or under", age, "OnClickLess16");
        Button(age.gameObject, "Btn16To19", "16 to 19", age, "OnClickLess19");
        Button(age.gameObject, "BtnOver20", "20 or over", age, "OnCLickMoreThan20");
        Button(age.gameObject, "BtnAgeConfirmBack", "Back", nav, "HideMenu");

        NavMenuConfirmAgeAgain ageAgain = Menu<NavMenuConfirmAgeAgain>(menus, "AgeConfirmAgainMenu", "Before you buy");
        Label(ageAgain.gameObject, "Message", "Under 20s need the consent of a parent or guardian to buy medals.");
        Button(ageAgain.gameObject, "BtnAgeAgainOK", "I have consent", ui, "ShowPurchaseMenu");
        Button(ageAgain.gameObject, "BtnAgeAgainBack", "Back", nav, "HideMenu");

        NavMenuPurchase purchase = Menu<NavMenuPurchase>(menus, "PurchaseMenu", "Medal shop");
        purchase.TotalMedalLabel = Label(purchase.gameObject, "TotalMedalLabel");
        purchase.ItemParent = Add<UIGrid>(purchase.gameObject, "Grid");
        purchase.ItemParent.maxPerLine = 1;
        purchase.ItemParent.cellHeight = 100f;
        Button(purchase.gameObject, "BtnPurchaseBack", "Back", nav, "HideMenu");

        NavMenuPurchaseConfirm confirm = Menu<NavMenuPurchaseConfirm>(menus, "PurchaseConfirmMenu", "Confirm");
        confirm.ParentMenu = purchase;
        confirm.IconSprite = Sprite(confirm.gameObject, "IconSprite", "icon_c_04");
        confirm.ContentsLabel = Label(confirm.gameObject, "ContentsLabel");
        Button(confirm.gameObject, "BtnBuy", "Buy", confirm, "OnClickBuy");
        Button(confirm.gameObject, "BtnPurchaseCancel", "Cancel", nav, "HideMenu");
        return (age, ageAgain, purchase, confirm);
    }
}

/// <summary>
/// The On Click list of an NGUI button as the inspector sets it: one public method of one
/// component, called when the object gets OnClick and its button is enabled.
/// </summary>
public class OnClickWiring : MonoBehaviour
{
    public Component Target;
    public string Method;

    private void OnClick()
    {
        UIButton button = GetComponent<UIButton>();
        if (Target == null || (button != null && !button.isEnabled))
        {
            return;
        }
        Call(Target, Method);
    }

    /// <summary>
    /// Calls target's public method that takes no arguments; an exception is logged.
    /// </summary>
    public static void Call(Component target, string method)
    {
        MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
        try
        {
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }
}

/// <summary>
/// The On Press and On Release lists of an NGUI event trigger: a press that UICamera reports on
/// this object calls target's Press method, and the release that ends it calls Release.
/// </summary>
public class PressWiring : MonoBehaviour
{
    public Component Target;
    public string Press;
    public string Release;
    private bool held;

    private void OnEnable()
    {
        UICamera.onPress += OnUIPress;
    }

    private void OnDisable()
    {
        UICamera.onPress -= OnUIPress;
        held = false;
    }

    private void OnUIPress(GameObject go, bool pressed)
    {
        if (pressed != held && (!pressed || go == gameObject))
        {
            held = pressed;
            OnClickWiring.Call(Target, pressed ? Press : Release);
        }
    }
}

/// <summary>
/// The On Drag Over and On Drag Out lists of an NGUI event trigger: while a press is held, the
/// pointer entering this object's box calls target's Over method, and leaving it (or lifting the
/// press) calls Out.
/// </summary>
public class HoverWiring : MonoBehaviour
{
    public Component Target;
    public string Over;
    public string Out;
    private bool over;

    private void Update()
    {
        bool now = false;
        if (Input.GetMouseButton(0))
        {
            foreach (RaycastHit hit in Physics.RaycastAll(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition), float.MaxValue))
            {
                now |= hit.collider.gameObject == gameObject;
            }
        }
        if (now != over)
        {
            over = now;
            OnClickWiring.Call(Target, now ? Over : Out);
        }
    }
}
