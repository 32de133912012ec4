using UnityEngine;

/// <summary>
/// Singleton that survives scene loads. A second instance marks itself for destroy in Awake and
/// is destroyed; subclasses check IsMarkedForDestroy after base.Awake().
/// </summary>
public abstract class MonoSingleton<T> : ASingleton<T> where T : MonoBehaviour
{
    public static T GetInstance
    {
        get { return FindOrCreate(); }
    }

    protected bool IsMarkedForDestroy { get; private set; }

    protected override void Awake()
    {
        if (instance != null && instance != this)
        {
            IsMarkedForDestroy = true;
            Destroy(gameObject);
            return;
        }
        instance = this as T;
        DontDestroyOnLoad(gameObject);
    }
}
