using UnityEngine;

/// <summary>
/// Common base of the singletons: keeps the live instance of T, finds it when the cached one is
/// gone (a destroyed object compares equal to null) and creates it on demand.
/// </summary>
public abstract class ASingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    /// <summary>
    /// True when a live instance exists; never creates one.
    /// </summary>
    public static bool HasInstance()
    {
        return Find() != null;
    }

    protected static T Find()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<T>();
        }
        return instance;
    }

    protected static T FindOrCreate()
    {
        if (Find() == null)
        {
            instance = new GameObject(typeof(T).Name).AddComponent<T>();
        }
        return instance;
    }

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
