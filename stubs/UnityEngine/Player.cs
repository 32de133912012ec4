// Part of the Unity engine stand-in: the player loop (host API), Time, Screen, Input and Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: scenes, prefabs and the frame loop.
    /// </summary>
    public static class Player
    {
        internal const float Step = 1f / 30f;

        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        internal static int frameCount;
        internal static double time;
        private static int pendingLoad = -1;
        private static AsyncOperation pendingAsync;
        private static int pendingAsyncLevel;

        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// Makes an inactive, freshly built hierarchy an asset: out of the scene, loadable by path.
        /// </summary>
        public static void RegisterPrefab(string path, GameObject root)
        {
            MarkAsset(root);
            root.SetActive(true);
            prefabs[path] = root;
        }

        private static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            live.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                MarkAsset(child.gameObject);
            }
        }

        /// <summary>
        /// One frame of 1/30 s: Start, fixed-step coroutines, Update, coroutines, LateUpdate,
        /// OnGUI, end-of-frame coroutines, destroys and scene loads.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            time += Step;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in live.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour)
                        {
                            scripts.Add((MonoBehaviour)c);
                        }
                    }
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }
            // FixedUpdate is never sent to scripts here, whereas Unity calls it at the fixed
            // timestep before Update; only the fixed-phase coroutines run at this point.
            Coroutine.Run(Coroutine.Phase.Fixed);
            Send(scripts, "Update");
            Coroutine.Run(Coroutine.Phase.Update);
            Send(scripts, "LateUpdate");
            GUILayout.BeginPass();
            Send(scripts, "OnGUI");
            GUILayout.EndPass();
            Coroutine.Run(Coroutine.Phase.EndOfFrame);
            FlushDestroys();
            if (pendingAsync != null)
            {
                if (pendingAsync.loaded < 0.9f)
                {
                    pendingAsync.loaded = Math.Min(0.9f, pendingAsync.loaded + 0.3f);
                }
                else if (pendingAsync.allowSceneActivation && pendingLoad < 0)
                {
                    pendingLoad = pendingAsyncLevel;
                }
            }
            if (pendingLoad >= 0)
            {
                int level = pendingLoad;
                pendingLoad = -1;
                AsyncOperation op = pendingAsync;
                pendingAsync = null;
                Load(level);
                if (op != null)
                {
                    op.loaded = 1f;
                    op.done = true;
                }
            }
            Input.EndFrame();
            Thread.Sleep(1);
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Runs frames until the condition holds (true) or maxFrames have run (false).
        /// </summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                Frame();
            }
            return condition();
        }

        /// <summary>
        /// For tests: destroys every live object, drops loads and coroutines, clock to 0, reloads
        /// PlayerPrefs; registrations stay.
        /// </summary>
        public static void Reset()
        {
            // Objects made during teardown (a singleton fetched in OnDisable) are destroyed too.
            for (int pass = 0; pass < 5 && live.Count > 0; pass++)
            {
                foreach (GameObject go in live.ToArray())
                {
                    if (ReferenceEquals(go.transform.parent, null))
                    {
                        Messages.DestroyNow(go);
                    }
                }
                FlushDestroys();
            }
            live.Clear();
            pendingDestroy.Clear();
            Coroutine.running.Clear();
            pendingLoad = -1;
            pendingAsync = null;
            frameCount = 0;
            time = 0;
            Application.loadedLevelName = "";
            Input.SetMouse(Vector3.zero, false);
            Input.EndFrame();
            GUILayout.Controls.Clear();
            RenderTexture.active = null;
            PlayerPrefs.Reload();
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        private static void Send(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.started && Runs(mb) && Messages.Has(mb, message))
                {
                    Messages.Send(mb, message);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed)
            {
                pendingDestroy.Add(obj);
            }
        }

        private static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    Messages.DestroyNow(obj);
                }
            }
        }

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            }
            return index;
        }

        internal static void RequestLoad(int index)
        {
            if (index >= 0 && index < scenes.Count)
            {
                pendingLoad = index;
            }
        }

        internal static AsyncOperation RequestLoadAsync(int index)
        {
            AsyncOperation op = new AsyncOperation();
            op.done = false;
            op.loaded = 0f;
            if (index >= 0 && index < scenes.Count)
            {
                pendingAsync = op;
                pendingAsyncLevel = index;
            }
            return op;
        }

        private static void Load(int index)
        {
            foreach (GameObject go in live.ToArray())
            {
                if (ReferenceEquals(go.transform.parent, null) && !go.keepOnLoad)
                {
                    Messages.DestroyNow(go);
                }
            }
            FlushDestroys();
            Application.loadedLevelName = scenes[index].Key;
            try
            {
                scenes[index].Value();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            foreach (GameObject go in live.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is MonoBehaviour && !c.destroyed)
                        {
                            Messages.Send((MonoBehaviour)c, "OnLevelWasLoaded", index, true);
                        }
                    }
                }
            }
        }
    }

    public class Time
    {
        public static float time { get { return (float)Player.time; } }

        /// <summary>
        /// This is always the fixed 1/30 s step of Player.Frame, whereas Unity's deltaTime is the
        /// measured time of the last frame.
        /// </summary>
        public static float deltaTime { get { return Player.Step; } }

        /// <summary>
        /// This gives the simulated frame clock, so it advances only when frames run, whereas
        /// Unity's realtimeSinceStartup is wall-clock time.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Player.time; } }
    }

    public sealed class Screen
    {
        /// <summary>
        /// These sizes are fixed at 1280 by 720, whereas Unity reports the real size of the screen
        /// or window.
        /// </summary>
        public static int width { get { return 1280; } }

        public static int height { get { return 720; } }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>
    /// Mouse, touches and acceleration, as the host sets them.
    /// </summary>
    public class Input
    {
        private static Vector2[] touches = new Vector2[0];
        private static bool pressed;
        private static bool pressedLastFrame;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount { get { return touches.Length; } }

        /// <summary>
        /// Here the host may set this value and it starts at (0, -1, 0), whereas Unity's
        /// acceleration is read-only and comes from the device sensor.
        /// </summary>
        public static Vector3 acceleration { get; set; } = new Vector3(0f, -1f, 0f);

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is ever pressed here, so buttons 1 and 2 always give false, whereas
            // Unity reports the right and middle buttons as well.
            return button == 0 && pressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressed && !pressedLastFrame;
        }

        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            Input.pressed = pressed;
            touches = new Vector2[0];
        }

        public static void SetTouches(params Vector2[] positions)
        {
            touches = (Vector2[])positions.Clone();
            pressed = touches.Length > 0;
            if (pressed)
            {
                mousePosition = touches[0];
            }
        }

        public static Vector2[] GetTouchPositions()
        {
            return (Vector2[])touches.Clone();
        }

        internal static void EndFrame()
        {
            pressedLastFrame = pressed;
        }
    }

    public class Application
    {
        private static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    dataPath = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "gamedata") : env;
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // This setter does not exist in Unity, where persistentDataPath is read-only; setting
            // it here also reloads PlayerPrefs from the new folder.
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>
        /// What OpenURL was last given.
        /// </summary>
        public static string LastOpenedURL { get; private set; }

        public static void LoadLevel(int index)
        {
            Player.RequestLoad(index);
        }

        public static void LoadLevel(string name)
        {
            Player.RequestLoad(Player.SceneIndex(name));
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return Player.RequestLoadAsync(Player.SceneIndex(levelName));
        }

        /// <summary>
        /// The URL is only recorded here, whereas Unity opens it with the system's handler, such as
        /// a browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
        }
    }
}
