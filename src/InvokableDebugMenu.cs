using UnityEngine;

/// <summary>
/// Creates the debug menu from its prefab when none exists yet; the menu keeps itself across
/// scene loads.
/// </summary>
public class InvokableDebugMenu
{
    public static void Invoke()
    {
        if (Object.FindObjectOfType<DebugMenu>() == null)
        {
            GameObject prefab = AssetLoader.LoadAsset<GameObject>(Constants.Prefab_DebugMenu);
            if (prefab != null)
            {
                Object.Instantiate(prefab);
            }
        }
    }
}
