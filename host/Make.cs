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
        MethodInfo m = Target.GetType().GetMethod(Method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
        try
        {
            m.Invoke(Target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }
}
