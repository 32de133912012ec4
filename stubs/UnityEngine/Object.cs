// Part of the Unity engine stand-in: Object, Component, Behaviour, MonoBehaviour and attributes.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Root of all engine objects. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Calls the host-side Player.QueueDestroy, which batches the object and destroys it after
        /// the frame's end-of-frame coroutines.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Player.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.keepOnLoad = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Player.live.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T)
                {
                    return (T)(Object)go;
                }
                foreach (Component c in go.components)
                {
                    if (c is T)
                    {
                        return (T)(Object)c;
                    }
                }
            }
            return null;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            // This walks every parent whether its object is active or not, whereas Unity's
            // GetComponentInParent by default only returns components on active objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.awakened && gameObject.activeInHierarchy)
                {
                    if (value && !mb.enableSent)
                    {
                        mb.enableSent = true;
                        Messages.Send(mb, "OnEnable");
                    }
                    else if (!value && mb.enableSent)
                    {
                        mb.enableSent = false;
                        Messages.Send(mb, "OnDisable");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Base of scripts: receives the Unity messages by name and runs coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awakened;
        internal bool enableSent;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("[Error] Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }

        /// <summary>
        /// This stub keeps no Invoke calls, so the body is empty, whereas Unity cancels every
        /// pending Invoke of this behaviour.
        /// </summary>
        public void CancelInvoke()
        {
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
