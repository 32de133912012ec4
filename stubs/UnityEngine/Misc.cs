// Part of the Unity engine stand-in: assets, sound, effects, PlayerPrefs, Resources, SystemInfo, Profiler, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Engine services cut down to what the game reads: text and images come from a Resources
    /// folder on disk, preferences and a device id are files in the persistent data folder, sound
    /// does nothing and the log goes to standard error.
    /// </summary>
    public sealed class TextAsset : Object
    {
        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; }

        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
    }

    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        /// <summary>
        /// Always 0, since nothing sets it; Unity reports the clip's duration.
        /// </summary>
        public float length { get; }
    }

    /// <summary>
    /// Plays nothing: there are no sounds.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        public float time { get { return 0f; } }

        /// <summary>
        /// Stays false even right after Play, unlike Unity, so code waiting for a sound to finish
        /// sees it finish at once.
        /// </summary>
        public bool isPlaying { get { return false; } }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Pause()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    /// <summary>
    /// A one-shot effect: it plays for Lifetime seconds of game time, then stops by itself.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        private const float Lifetime = 1f;
        private double stopTime = -1.0;

        public bool isPlaying { get { return Player.time < stopTime; } }

        public void Play()
        {
            stopTime = Player.time + Lifetime;
        }

        public void Play(bool withChildren)
        {
            Play();
        }

        public void Stop(bool withChildren)
        {
            // Unity's Stop by default lets live particles finish, keeping IsAlive true meanwhile;
            // here IsAlive turns false at once.
            stopTime = -1.0;
        }

        public bool IsAlive()
        {
            return isPlaying;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            integers.TryGetValue(name, out value);
            return value;
        }
    }

    public class AnimationCurve
    {
    }

    /// <summary>
    /// Kept in playerprefs.json under Application.persistentDataPath, written on each change.
    /// </summary>
    public class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        internal static void Reload()
        {
            store = null;
        }

        private static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Data.Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data.Strings.Remove(key);
            Data.Ints[key] = value;
            Save();
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Data.Strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data.Ints.Remove(key);
            Data.Strings[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
            Save();
        }
    }

    /// <summary>
    /// Registered prefabs, and the files of the Resources folder (text and images).
    /// </summary>
    public sealed class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static string folder;

        private static string Folder
        {
            get
            {
                if (folder == null)
                {
                    folder = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
                    if (string.IsNullOrEmpty(folder))
                    {
                        folder = Search(Directory.GetCurrentDirectory()) ?? Search(AppContext.BaseDirectory) ?? "Resources";
                    }
                }
                return folder;
            }
        }

        private static string Search(string start)
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "Resources");
                if (File.Exists(Path.Combine(candidate, "Localization.txt")))
                {
                    return candidate;
                }
            }
            return null;
        }

        public static Object Load(string path)
        {
            GameObject prefab;
            if (Player.prefabs.TryGetValue(path, out prefab))
            {
                return prefab;
            }
            Object asset;
            if (loaded.TryGetValue(path, out asset) && asset != null)
            {
                return asset;
            }
            string file = Path.Combine(Folder, path);
            foreach (string ext in new[] { ".txt", ".json", ".csv", ".bytes", ".xml" })
            {
                if (File.Exists(file + ext))
                {
                    asset = new TextAsset(File.ReadAllBytes(file + ext));
                }
            }
            foreach (string ext in new[] { ".png", ".jpg" })
            {
                if (File.Exists(file + ext))
                {
                    Texture2D tex = new Texture2D(2, 2);
                    tex.LoadImage(File.ReadAllBytes(file + ext));
                    asset = tex;
                }
            }
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                loaded[path] = asset;
            }
            return asset;
        }

        /// <summary>
        /// Live objects and loaded textures of that type.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            // Only live objects, their components and tracked textures are searched, so loaded
            // TextAssets are left out, whereas Unity also returns every loaded asset of the type.
            List<Object> found = new List<Object>();
            foreach (GameObject go in Player.live)
            {
                found.Add(go);
                found.AddRange(go.components);
            }
            found.AddRange(Texture.Loaded());
            return found.FindAll(o => type.IsInstanceOfType(o)).ToArray();
        }
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// A GUID made once and kept in the data folder, so a new data folder is a new device.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device_id");
                if (!File.Exists(file))
                {
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file).Trim();
            }
        }

        public static string deviceModel { get { return Environment.MachineName; } }

        /// <summary>
        /// Fixed to Handheld on any machine; Unity reports the real kind of device.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    public sealed class Profiler
    {
        public static int GetRuntimeMemorySize(Object o)
        {
            Texture t = o as Texture;
            // An estimate of four bytes per pixel for textures and 0 for anything else, where
            // Unity measures the object's actual native memory.
            return t == null ? 0 : t.width * t.height * 4;
        }

        public static uint GetTotalAllocatedMemory()
        {
            return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false));
        }

        public static uint GetTotalReservedMemory()
        {
            return (uint)Math.Min(uint.MaxValue, Environment.WorkingSet);
        }
    }

    /// <summary>
    /// The engine log: standard error.
    /// </summary>
    public sealed class Debug
    {
        /// <summary>
        /// Always true here; in Unity it is true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message)
        {
            Console.Error.WriteLine("[Log] " + message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("[Error] " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("[Warning] " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("[Exception] " + exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
