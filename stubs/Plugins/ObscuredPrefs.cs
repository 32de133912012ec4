// Stands in for the Anti-Cheat Toolkit's ObscuredPrefs (kept in PlayerPrefs, not encrypted).
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private const string Marker = "obscured:";

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetString(key, Marker + (value ? "1" : "0"));
        }

        public static bool GetBool(string key)
        {
            return PlayerPrefs.GetString(key, string.Empty) == Marker + "1";
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.GetString(key, string.Empty).StartsWith(Marker);
        }
    }
}
