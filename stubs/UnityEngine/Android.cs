// Part of the Unity engine stand-in: the Android Java bridge, just for the clipboard calls.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    /// <summary>
    /// A Java object: the activity, the clipboard service or a clip.
    /// </summary>
    public class AndroidJavaObject
    {
        private readonly string kind;
        private string clipText;

        internal AndroidJavaObject(string kind)
        {
            this.kind = kind;
        }

        /// <summary>
        /// What the device clipboard holds.
        /// </summary>
        public static string ClipboardText { get; set; }

        public void Call(string methodName, params object[] args)
        {
            // This stub runs the runnable at once, on the calling thread, while Unity posts it to
            // the Android UI thread to run later.
            if (methodName == "runOnUiThread")
            {
                ((AndroidJavaRunnable)args[0])();
            }
            else if (methodName == "setPrimaryClip" && kind == "clipboard")
            {
                ClipboardText = ((AndroidJavaObject)args[0]).clipText;
            }
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object result = null;
            // Other method names are ignored here and give null, while Unity's AndroidJavaObject
            // calls the Java method through JNI and throws when it is not found.
            if (methodName == "getSystemService" && kind == "activity")
            {
                result = new AndroidJavaObject((string)args[0]);
            }
            return (ReturnType)result;
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            object result = null;
            if (methodName == "newPlainText" && kind == "android.content.ClipData")
            {
                AndroidJavaObject clip = new AndroidJavaObject("clip");
                clip.clipText = (string)args[1];
                result = clip;
            }
            return (ReturnType)result;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            object result = null;
            if (fieldName == "currentActivity" && kind == "com.unity3d.player.UnityPlayer")
            {
                result = new AndroidJavaObject("activity");
            }
            return (FieldType)result;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
