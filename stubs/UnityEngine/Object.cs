// Stand-in for the Unity engine (UnityEngine): Object, with Unity's rule that a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Marks the engine's own bookkeeping, which Instantiate does not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class EngineStateAttribute : Attribute { }

    public class Object
    {
        [EngineState] internal bool destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Gives only the name, whereas Unity appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Clones the object's whole GameObject tree with its components. Fields are copied as
        /// Unity serialises them (public or [SerializeField]; all state of engine types), and
        /// references into the copied tree point at the copies.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // A ScriptableObject or other original that is not a GameObject or Component fails
            // this cast, whereas Unity clones it on its own.
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy;
            using (Runtime.Deferred())
            {
                copy = CloneTree(source, null, map, pairs);
            }
            foreach (var pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            Runtime.Wake(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name, source.transform.GetType());
            go.tag = source.tag;
            go.activeSelfFlag = source.activeSelfFlag;
            map[source] = go;
            map[source.transform] = go.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, go.transform));
            if (parent != null)
            {
                go.transform.AttachTo(parent);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = go.AddComponentInternal(c.GetType());
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map, pairs);
            }
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(EngineStateAttribute)) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly)
                    {
                        continue;
                    }
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField)))
                    {
                        continue;
                    }
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (!(obj is null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            // Each UnityEvent in the copy starts empty, whereas Unity keeps its persistent
            // (inspector-set) listeners.
            if (value is Events.UnityEventBase)
            {
                return Activator.CreateInstance(value.GetType());
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // Other references, such as a [Serializable] class instance, are shared with the
            // original here, whereas Unity's serialiser gives the copy its own.
            return value;
        }

        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            // Destruction happens at once, with OnDisable and OnDestroy running inside this call,
            // whereas Unity delays it until after the current frame's Update loop.
            GameObject go = obj as GameObject;
            if (go != null)
            {
                Runtime.DestroyTree(go);
            }
            else if (obj is Component)
            {
                Runtime.DestroyComponent((Component)obj);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is GameObject ? (GameObject)target : ((Component)target).gameObject;
            Transform root = go.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            foreach (GameObject go in Runtime.SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                T found = go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
