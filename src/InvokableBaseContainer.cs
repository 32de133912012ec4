using UnityEngine;

/// <summary>
/// Persistent parent of the managers that survive scene loads (DialogManager, ScreenTransition,
/// WorldLoader, which move under it in their Awake).
/// </summary>
public class InvokableBaseContainer : MonoSingleton<InvokableBaseContainer>
{
    /// <summary>
    /// Called by every scene: creates the container from its prefab the first time, and the dialog
    /// manager, whose statics do nothing until it exists. The other managers are made on first use.
    /// </summary>
    public static void Invoke()
    {
        if (!HasInstance())
        {
            GameObject prefab = AssetLoader.LoadAsset<GameObject>(Constants.Prefab_BaseContainer);
            if (prefab != null)
            {
                Instantiate(prefab);
            }
        }
        if (!DialogManager.HasInstance())
        {
            new GameObject("DialogManager").AddComponent<DialogManager>();
        }
    }
}
