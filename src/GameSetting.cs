using System.Globalization;
using UnityEngine;

/// <summary>
/// Sound settings, kept in PlayerPrefs (as text, since the prefs here hold ints and strings).
/// Both volumes default to 1.
/// </summary>
public class GameSetting : MonoSingleton<GameSetting>
{
    public float BGMVolume
    {
        get { return GetVolume(Constants.PLAYER_PREFS_KEY_BGM_VOLUME); }
        set { SetVolume(Constants.PLAYER_PREFS_KEY_BGM_VOLUME, value); }
    }

    public float SEVolume
    {
        get { return GetVolume(Constants.PLAYER_PREFS_KEY_SE_VOLUME); }
        set { SetVolume(Constants.PLAYER_PREFS_KEY_SE_VOLUME, value); }
    }

    private static float GetVolume(string key)
    {
        return float.Parse(PlayerPrefs.GetString(key, "1"), CultureInfo.InvariantCulture);
    }

    private static void SetVolume(string key, float volume)
    {
        PlayerPrefs.SetString(key, volume.ToString(CultureInfo.InvariantCulture));
    }
}
