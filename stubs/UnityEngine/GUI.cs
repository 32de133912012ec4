// Part of the Unity engine stand-in: IMGUI, recording what each OnGUI pass draws for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public FontStyle fontStyle { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
        public float fixedWidth { get; set; }
        public bool wordWrap { get; set; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }

    public enum FontStyle
    {
        Normal,
        Bold
    }

    public class GUI
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
    }

    /// <summary>
    /// Records the controls of the last OnGUI pass in Controls; a control the host clicked returns
    /// true in the next pass.
    /// </summary>
    public class GUILayout
    {
        private static string pendingClick;
        private static int pendingIndex;
        private static string click;
        private static int clickIndex;
        private static int seen;

        /// <summary>
        /// What the last OnGUI pass drew, in order ("label: text", "button: text", ...).
        /// </summary>
        public static List<string> Controls { get; } = new List<string>();

        /// <summary>
        /// Makes the n-th Button or Toggle with this text (each of them when n is 0, the default)
        /// return true in the next frame.
        /// </summary>
        public static void Click(string text, int n = 0)
        {
            pendingClick = text;
            pendingIndex = n;
        }

        internal static void BeginPass()
        {
            Controls.Clear();
            click = pendingClick;
            clickIndex = pendingIndex;
            seen = 0;
            pendingClick = null;
        }

        private static bool Clicked(string text)
        {
            return click != null && click == text && (clickIndex == 0 || ++seen == clickIndex);
        }

        internal static void EndPass()
        {
            click = null;
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            Controls.Add("label: " + text);
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            Controls.Add("label: " + text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Controls.Add("button: " + text);
            return Clicked(text);
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            bool result = Clicked(text) ? !value : value;
            Controls.Add("toggle: " + text + (result ? " [x]" : " [ ]"));
            return result;
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            Controls.Add("textfield: " + text);
            // This stub returns the text unchanged because no typing reaches it, while Unity's
            // TextField returns the edited string.
            return text;
        }

        /// <summary>
        /// In this stub the area, horizontal and vertical group calls lay nothing out, while in
        /// Unity they place the controls drawn between Begin and End.
        /// </summary>
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(string style, params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            // This stub returns the position unchanged because nothing scrolls, while Unity
            // returns the position after the user scrolls.
            return scrollPosition;
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static GUILayoutOption MinWidth(float minWidth)
        {
            // This stub drops the value, as it does in the other size options, while in Unity
            // these options limit the control's size in the layout.
            return new GUILayoutOption();
        }

        public static GUILayoutOption MaxWidth(float maxWidth)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption MinHeight(float minHeight)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption MaxHeight(float maxHeight)
        {
            return new GUILayoutOption();
        }
    }
}
