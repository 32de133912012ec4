// Part of the Unity engine stand-in: GameObject, its activation, messages and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components in a list with its Transform always first, adds every new
    /// object to Player.live, and routes activation, SendMessage, destruction and Instantiate
    /// through the Messages and Cloner helpers below, which find script methods by reflection.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool isAsset;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            Player.live.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public int layer { get; set; }

        public bool activeSelf { get { return active; } }

        internal bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return active && !destroyed && !isAsset && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            Messages.HierarchyChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        internal T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && activeInHierarchy)
            {
                Messages.Wake(mb);
            }
            return c;
        }

        /// <summary>
        /// The first active object with this name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // The whole name is compared, so a slash path such as "Parent/Child", which Unity's
            // Find resolves through the hierarchy, matches only an object literally named that
            // way.
            foreach (GameObject go in Player.live)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the method of that name on every script of this object; no receiver is no error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // With no receiver nothing is logged here, whereas Unity's SendMessage by default
            // requires a receiver and logs an error when none answers.
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    Messages.Send((MonoBehaviour)c, methodName, value, true);
                }
            }
        }
    }

    /// <summary>
    /// Finds and calls Unity messages by name, on any access level, in base classes too.
    /// </summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        private static MethodInfo Find(Type type, string name, int args)
        {
            MethodInfo m;
            if (cache.TryGetValue((type, name, args), out m))
            {
                return m;
            }
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == name && candidate.GetParameters().Length == args)
                    {
                        m = candidate;
                        break;
                    }
                }
            }
            cache[(type, name, args)] = m;
            return m;
        }

        internal static bool Has(MonoBehaviour mb, string name)
        {
            return Find(mb.GetType(), name, 0) != null;
        }

        internal static void Send(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = hasArg ? Find(mb.GetType(), name, 1) : null;
            if (m != null && arg != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
            {
                m = null;
            }
            object[] args = m != null ? new object[] { arg } : null;
            m = m ?? Find(mb.GetType(), name, 0);
            if (m == null)
            {
                return;
            }
            try
            {
                object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator && mb.gameObject.activeInHierarchy)
                {
                    Coroutine.Start(mb, (IEnumerator)result);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Awake (once) then OnEnable (when enabled) for a script whose object is active.
        /// </summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awakened)
            {
                mb.awakened = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive)
            {
                Activate(go);
            }
            else if (!now && wasActive)
            {
                Deactivate(go);
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy)
                {
                    Wake((MonoBehaviour)c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    Disable((MonoBehaviour)c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            Coroutine.StopAll(mb);
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Send(mb, "OnDisable");
            }
        }

        /// <summary>
        /// OnDisable, then OnDestroy, down the hierarchy; then the objects are gone.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed || obj is Transform)
            {
                return;
            }
            List<GameObject> objects = new List<GameObject>();
            List<Component> comps = new List<Component>();
            if (obj is GameObject)
            {
                Collect((GameObject)obj, objects, comps);
            }
            else if (obj is Component && !(obj is Transform))
            {
                comps.Add((Component)obj);
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
            foreach (Component c in comps)
            {
                if (c is MonoBehaviour)
                {
                    Disable((MonoBehaviour)c);
                }
            }
            foreach (Component c in comps)
            {
                if (c is MonoBehaviour && ((MonoBehaviour)c).awakened)
                {
                    Send((MonoBehaviour)c, "OnDestroy");
                }
                c.destroyed = true;
            }
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                Player.live.Remove(go);
            }
            if (obj is GameObject)
            {
                ((GameObject)obj).transform.SetParent(null, false);
            }
            obj.destroyed = true;
        }

        private static void Collect(GameObject go, List<GameObject> objects, List<Component> comps)
        {
            objects.Add(go);
            comps.AddRange(go.components);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, objects, comps);
            }
        }
    }

    /// <summary>
    /// Instantiate: clones a hierarchy with its components as the serializer would, pointing
    /// references inside the original at the clone's parts.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            if (original is Component)
            {
                go = ((Component)original).gameObject;
            }
            if (go == null)
            {
                // An Object that is neither a GameObject nor a Component gets every instance field
                // copied by reference, private and NonSerialized ones included, unlike Unity,
                // which clones such assets through its serializer.
                Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                foreach (FieldInfo f in AllFields(original.GetType(), typeof(object)))
                {
                    f.SetValue(copy, f.GetValue(original));
                }
                copy.name = original.name + "(Clone)";
                Texture.Track(copy as Texture);
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(go, map);
            root.name = go.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, typeof(Component), map, 0);
                    if (pair.Key is Behaviour)
                    {
                        ((Behaviour)pair.Value).enabled = ((Behaviour)pair.Key).enabled;
                    }
                }
            }
            root.SetActive(go.activeSelf);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.SetActive(false);
            go.layer = src.layer;
            Transform t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = t;
            foreach (Component c in src.components)
            {
                if (!(c is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = go;
                    go.components.Add(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(t, false);
                childCopy.SetActive(child.gameObject.activeSelf);
            }
            return go;
        }

        private static IEnumerable<FieldInfo> AllFields(Type type, Type stop)
        {
            for (Type t = type; t != stop && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        private static void CopyFields(object src, object dst, Type stop, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in AllFields(src.GetType(), stop))
            {
                object value;
                // Unlike Unity, which copies only public fields and those marked SerializeField,
                // any instance field that is neither readonly nor NonSerialized is copied here,
                // private ones included.
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && TryCopy(f.GetValue(src), map, depth, out value))
                {
                    f.SetValue(dst, value);
                }
            }
        }

        /// <summary>
        /// Copies a value the serializer keeps; false for what it does not keep (the clone keeps
        /// its own initial value then).
        /// </summary>
        private static bool TryCopy(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            // A null field stays null in the clone, while Unity's serializer gives a null field of
            // a plain serializable class a fresh instance.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            if (value is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)value, out mapped))
                {
                    copy = mapped;
                }
                return true;
            }
            Type type = value.GetType();
            if (value is Array)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    object item;
                    if (!TryCopy(src.GetValue(i), map, depth, out item))
                    {
                        return false;
                    }
                    dst.SetValue(item, i);
                }
                copy = dst;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList dst = (IList)Activator.CreateInstance(type);
                foreach (object element in src)
                {
                    object item;
                    if (!TryCopy(element, map, depth, out item))
                    {
                        return false;
                    }
                    dst.Add(item);
                }
                copy = dst;
                return true;
            }
            // Nested serializable objects are copied only while depth is below 7; deeper ones
            // return false and keep the clone's own value, which is shallower than Unity's
            // serialization depth limit of ten levels.
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && !(value is IEnumerable) && depth < 7)
            {
                bool plain = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
                copy = plain ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, typeof(object), map, depth + 1);
                return true;
            }
            return false;
        }
    }
}
