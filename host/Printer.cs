using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Prints what the screen shows: the scene, then its active widgets (and the persistent dialog and
/// transition UI), one a line, indented by depth; the placed models and stamps; the debug menu's
/// controls when it is open.
/// </summary>
public static class Printer
{
    /// <summary>
    /// The roots on screen: the scene's, then the persistent container with the dialogs.
    /// </summary>
    public static List<GameObject> Roots()
    {
        List<GameObject> roots = new List<GameObject>();
        foreach (GameObject go in Make.SceneRoots)
        {
            if (go != null)
            {
                roots.Add(go);
            }
        }
        InvokableBaseContainer container = Object.FindObjectOfType<InvokableBaseContainer>();
        if (container != null)
        {
            roots.Add(container.gameObject);
        }
        return roots;
    }

    private static string openedURL;
    private static string clipboard;

    /// <summary>
    /// What left the game since the last call: a URL it opened, a text it copied.
    /// </summary>
    public static string Outside()
    {
        string text = "";
        if (Application.LastOpenedURL != openedURL)
        {
            openedURL = Application.LastOpenedURL;
            text += "opened URL: " + openedURL + "\n";
        }
        if (AndroidJavaObject.ClipboardText != clipboard)
        {
            clipboard = AndroidJavaObject.ClipboardText;
            text += "clipboard: " + clipboard + "\n";
        }
        return text;
    }

    public static string Print()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scene: " + Application.loadedLevelName);
        foreach (GameObject root in Roots())
        {
            Print(root, 0, sb);
        }
        sb.Append(CameraScene.Models());
        sb.Append(StudioScene.Stamps());
        DebugMenu menu = Object.FindObjectOfType<DebugMenu>();
        if (menu != null && menu.IsDisplayed)
        {
            sb.AppendLine("debug menu:");
            foreach (string control in GUILayout.Controls)
            {
                sb.AppendLine("  " + OneLine(control));
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Appends the object's line and its children's; an object with nothing to show is named only
    /// when something under it shows. Returns whether anything was written.
    /// </summary>
    private static bool Print(GameObject go, int depth, StringBuilder sb)
    {
        UIPanel panel = go.GetComponent<UIPanel>();
        if (!go.activeSelf || (panel != null && panel.alpha <= 0f))
        {
            return false;
        }
        string line = Describe(go);
        int mark = sb.Length;
        bool any = false;
        foreach (Transform child in go.transform)
        {
            any |= Print(child.gameObject, depth + 1, sb);
        }
        if (line == null && !any)
        {
            return false;
        }
        sb.Insert(mark, new string(' ', depth * 2) + go.name + (line ?? "") + "\n");
        return true;
    }

    /// <summary>
    /// What the object's widgets show, or null when it has none.
    /// </summary>
    private static string Describe(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        UIButton button = go.GetComponent<UIButton>();
        if (button != null)
        {
            sb.Append(button.isEnabled ? " [button]" : " [button, disabled]");
        }
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null && sprite.enabled)
        {
            sb.Append(" [sprite " + sprite.spriteName + (sprite.fillAmount < 1f ? ", fill " + (int)(sprite.fillAmount * 100) + "%" : "") + "]");
        }
        UITexture texture = go.GetComponent<UITexture>();
        if (texture != null && texture.enabled)
        {
            Texture t = texture.mainTexture;
            sb.Append(t != null ? " [texture " + t.width + "x" + t.height + (t is WebCamTexture ? " " + ((WebCamTexture)t).deviceName : "") + "]" : " [texture none]");
            Rect uv = texture.uvRect;
            if (t != null && (uv.width < 1f || uv.height < 1f))
            {
                sb.Append(string.Format(" [cropped to {0:0.00},{1:0.00} {2:0.00}x{3:0.00}, shown {4}x{5}]", uv.x, uv.y, uv.width, uv.height, texture.width, texture.height));
            }
        }
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle != null)
        {
            sb.Append(toggle.value ? " [toggle on]" : " [toggle off]");
        }
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null)
        {
            sb.Append(" [slider " + slider.value.ToString("0.00") + "]");
        }
        SwitchUI switchUI = go.GetComponent<SwitchUI>();
        if (switchUI != null)
        {
            sb.Append(switchUI.Value ? " [switch on]" : " [switch off]");
        }
        if (go.GetComponent<UIInput>() != null)
        {
            sb.Append(" [input]");
        }
        UILabel label = go.GetComponent<UILabel>();
        if (label != null && label.enabled)
        {
            sb.Append(": \"" + OneLine(label.text) + "\"");
        }
        UniWebView web = go.GetComponent<UniWebView>();
        if (web != null)
        {
            sb.Append(" [web view " + (web.IsShown ? "shown" : "hidden") + ", " + web.url + "]");
            if (web.IsShown && web.LoadedText != null)
            {
                string text = Regex.Replace(web.LoadedText, "<[^>]*>|\\s+", " ").Trim();
                sb.Append(" \"" + (text.Length > 200 ? text.Substring(0, 200) + "..." : text) + "\"");
            }
        }
        return sb.Length > 0 ? sb.ToString() : null;
    }

    private static string OneLine(string text)
    {
        return text == null ? "" : Regex.Replace(text.Trim(), "\\s*\\n\\s*", " / ");
    }
}
