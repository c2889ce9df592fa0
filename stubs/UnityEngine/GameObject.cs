// Stand-in for the Unity engine (UnityEngine): GameObject, the holder of components in the scene graph.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [EngineState] internal readonly List<Component> components = new List<Component>();
        [EngineState] internal bool activeSelfFlag = true;
        [EngineState] internal bool persistent;
        [EngineState] internal bool prefab;
        private Transform _transform;

        /// <summary>
        /// This is a plain field that takes any string, whereas Unity throws when a tag not defined
        /// in the project is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, typeof(Transform)) { }

        /// <summary>A GameObject whose transform is of the given type (Transform or RectTransform).</summary>
        public GameObject(string name, Type transformType)
        {
            this.name = name;
            _transform = (Transform)AddComponentInternal(transformType);
            Runtime.Register(this);
        }

        public Transform transform { get { return _transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get { return activeSelfFlag && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed)
            {
                return;
            }
            if (value)
            {
                activeSelfFlag = true;
                if (activeInHierarchy)
                {
                    Runtime.Wake(this);
                }
            }
            else
            {
                if (activeInHierarchy)
                {
                    Runtime.Sleep(this);
                }
                activeSelfFlag = false;
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>Depth first, this object first, as Unity orders them.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T && !c.destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, includeInactive, result);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type each RequireComponent names is added here; Unity also adds
                // its second and third types.
                if (components.Find(c => required.m_Type0.IsInstanceOfType(c)) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            Component c = AddComponentInternal(type);
            Runtime.WakeComponent(c);
            return c;
        }

        internal Component AddComponentInternal(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        /// <summary>Finds an active object by name (or by a path of names separated by '/').</summary>
        public static GameObject Find(string name)
        {
            // A leading '/' gives an empty first part that a root object can never match, so
            // "/Root" finds nothing here, while Unity reads it as a path from a root object.
            string[] parts = name.Split('/');
            foreach (GameObject go in Runtime.SceneObjects())
            {
                if (go.name == parts[parts.Length - 1] && go.activeInHierarchy && MatchesPath(go, parts))
                {
                    return go;
                }
            }
            return null;
        }

        static bool MatchesPath(GameObject go, string[] parts)
        {
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != parts[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return true;
        }

        /// <summary>
        /// A tag with no active match gives null here, even a tag that was never defined, whereas
        /// Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Runtime.SceneObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Calls the named method, in any visibility, on every script of this object.</summary>
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                // Scripts receive the message here even when the object is inactive, unlike Unity,
                // which sends no messages to inactive objects.
                if (!(c is MonoBehaviour) || c.destroyed)
                {
                    continue;
                }
                MethodInfo m = Runtime.FindMethod(c.GetType(), methodName);
                if (m == null)
                {
                    continue;
                }
                received = true;
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
                Runtime.Call(c, m, args);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }
    }
}
