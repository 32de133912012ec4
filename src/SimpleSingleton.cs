using UnityEngine;

/// <summary>
/// Singleton that lives in one scene; GetInstance finds it, or creates it when the scene has none.
/// </summary>
public abstract class SimpleSingleton<T> : ASingleton<T> where T : MonoBehaviour
{
    public static T GetInstance
    {
        get { return FindOrCreate(); }
    }
}
