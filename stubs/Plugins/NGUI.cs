// Stands in for NGUI: widgets, buttons, grid, panel, tweens, UICamera, NGUITools and Localization.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform target = go != null ? go.transform : null;
        leftAnchor = new AnchorPoint { target = target, absolute = left };
        bottomAnchor = new AnchorPoint { target = target, absolute = bottom };
        rightAnchor = new AnchorPoint { target = target, absolute = right };
        topAnchor = new AnchorPoint { target = target, absolute = top };
    }

    /// <summary>
    /// Lays a widget out on its anchors: over the target widget, edges moved by the absolute
    /// offsets (positions are not laid out).
    /// </summary>
    public void ResetAnchors()
    {
        UIWidget self = this as UIWidget;
        UIWidget target = bottomAnchor.target != null ? bottomAnchor.target.GetComponent<UIWidget>() : null;
        if (self != null && target != null)
        {
            self.width = target.width + rightAnchor.absolute - leftAnchor.absolute;
            self.height = target.height + topAnchor.absolute - bottomAnchor.absolute;
        }
    }
}

public class UIWidget : UIRect
{
    public int depth;
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>
    /// Fits the BoxCollider on the widget to the widget's size.
    /// </summary>
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
        {
            box.size = new Vector3(width, height, box.size.z);
        }
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public int fontSize = 16;
    public Font trueTypeFont;
}

public abstract class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIAtlas : MonoBehaviour
{
}

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public State state;
}

public class UIButton : UIButtonColor
{
    public string normalSprite;
    public string pressedSprite;
    public string disabledSprite;

    /// <summary>
    /// Here isEnabled only reads and writes state, but NGUI's UIButton also checks whether the
    /// collider on the object is enabled and turns that collider on or off when set.
    /// </summary>
    public bool isEnabled
    {
        get { return state != State.Disabled; }
        set { state = value ? State.Normal : State.Disabled; }
    }
}

public class UIToggle : MonoBehaviour
{
    public bool value;

    /// <summary>
    /// A tap flips the check mark.
    /// </summary>
    private void OnClick()
    {
        value = !value;
    }
}

public class UIProgressBar : MonoBehaviour
{
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp(value, 0f, 1f); }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
    public Color activeTextColor = Color.white;
}

public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
    }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// Nothing scrolls in the stand-in, so the view is always at its start.
    /// </summary>
    public void ResetPosition()
    {
    }
}

/// <summary>
/// Lays out its active children in cells, row by row (maxPerLine 0: one row).
/// </summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int x = maxPerLine > 0 ? index % maxPerLine : index;
            int y = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
            index++;
        }
    }
}

/// <summary>
/// Moves its factor from 0 to 1 (forward) or back over duration seconds, then disables itself.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    private float tweenFactor;
    private float direction = 1f;

    public void PlayForward()
    {
        direction = 1f;
        enabled = true;
    }

    public void PlayReverse()
    {
        direction = -1f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        tweenFactor = direction > 0f ? 0f : 1f;
        OnUpdate(tweenFactor);
    }

    protected virtual void Update()
    {
        // This stub steps by the scaled Time.deltaTime, so a time scale of 0 freezes the tween,
        // while NGUI's tweeners ignore the time scale by default.
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        tweenFactor = Mathf.Clamp(tweenFactor + direction * step, 0f, 1f);
        OnUpdate(tweenFactor);
        if (tweenFactor == (direction > 0f ? 1f : 0f))
        {
            enabled = false;
        }
    }

    protected abstract void OnUpdate(float factor);
}

/// <summary>
/// Fades the widget or panel on its object from one alpha to another.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null) return widget.color.a;
            UIPanel panel = GetComponent<UIPanel>();
            return panel != null ? panel.alpha : 1f;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                Color c = widget.color;
                c.a = value;
                widget.color = c;
            }
            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null) panel.alpha = value;
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = from + (to - from) * factor;
    }
}

/// <summary>
/// Reports presses of the mouse (or first touch) with the object under it.
/// </summary>
public class UICamera : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);

    public static BoolDelegate onPress;
    private static UICamera current;
    private bool wasPressed;

    public static Camera mainCamera
    {
        get
        {
            Camera cam = current != null ? current.GetComponent<Camera>() : null;
            return cam != null ? cam : Camera.main;
        }
    }

    private void Awake()
    {
        current = this;
    }

    private void Update()
    {
        bool pressed = Input.GetMouseButton(0);
        if (pressed == wasPressed)
        {
            return;
        }
        wasPressed = pressed;
        if (onPress != null)
        {
            onPress(HoveredObject(), pressed);
        }
    }

    private static GameObject HoveredObject()
    {
        Camera cam = mainCamera;
        if (cam == null)
        {
            return null;
        }
        GameObject nearest = null;
        float best = float.MaxValue;
        foreach (RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition), float.MaxValue))
        {
            // This stub always picks the closest hit, while NGUI's UICamera in its UI event mode
            // picks among the hits by widget depth.
            if (hit.distance < best)
            {
                best = hit.distance;
                nearest = hit.collider.gameObject;
            }
        }
        return nearest;
    }
}

public static class NGUITools
{
    public static Vector2 screenSize
    {
        get { return new Vector2(Screen.width, Screen.height); }
    }

    /// <summary>
    /// Instantiates prefab under parent, at its origin, unscaled, on the parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}

/// <summary>
/// Texts by key from Resources/Localization.txt (CSV: KEY,English); a missing key gives the key.
/// </summary>
public static class Localization
{
    private static Dictionary<string, string> values;

    public static string Get(string key)
    {
        if (values == null)
        {
            values = new Dictionary<string, string>();
            TextAsset asset = Resources.Load("Localization") as TextAsset;
            if (asset != null)
            {
                Parse(asset.text);
            }
        }
        string value;
        return values.TryGetValue(key, out value) ? value : key;
    }

    private static void Parse(string text)
    {
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool header = true;
        for (int i = 0; i <= text.Length; i++)
        {
            char c = i < text.Length ? text[i] : '\n';
            if (quoted)
            {
                if (c != '"')
                {
                    cell.Append(c);
                }
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',' || c == '\n')
            {
                row.Add(cell.ToString());
                cell.Clear();
                if (c == '\n')
                {
                    if (!header && row.Count > 1 && row[0].Length > 0)
                    {
                        values[row[0]] = row[1].Replace("\\n", "\n");
                    }
                    header = false;
                    row.Clear();
                }
            }
            else if (c != '\r')
            {
                cell.Append(c);
            }
        }
    }
}
