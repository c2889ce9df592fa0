// Stand-in for the Unity engine (UnityEngine): the player loop (life cycle, coroutines, scene loads)
// and EngineHost, the small entry that plays the editor's part for the host program and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal class Invocation
        {
            public string method;
            public double next;
            public float repeat;
        }

        class DeferScope : IDisposable
        {
            public void Dispose() { deferDepth--; }
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static int deferDepth;
        static List<GameObject> created = new List<GameObject>();
        internal static string pendingScene;
        internal static string currentScene;
        internal static int frameCount;
        internal static double time;
        internal static float deltaTime = 0.02f;

        internal static IDisposable Deferred()
        {
            deferDepth++;
            return new DeferScope();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            created.Add(go);
        }

        internal static List<GameObject> SceneObjects()
        {
            var live = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && !go.prefab)
                {
                    live.Add(go);
                }
            }
            return live;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methodCache[type] = byName;
            }
            MethodInfo found;
            if (!byName.TryGetValue(name, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                byName[name] = found;
            }
            return found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                if (args != null)
                {
                    Type p = m.GetParameters()[0].ParameterType;
                    if (args[0] != null && !p.IsInstanceOfType(args[0]) && args[0] is IConvertible)
                    {
                        args = new object[] { Convert.ChangeType(args[0], p) };
                    }
                }
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ReportException(target as Object, m.Name, e.InnerException);
                return null;
            }
        }

        static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m != null && m.GetParameters().Length == 0)
            {
                object result = Call(mb, m, null);
                if (result is IEnumerator && mb.owner.activeInHierarchy)
                {
                    mb.StartCoroutine((IEnumerator)result);
                }
            }
        }

        internal static void ReportException(Object owner, string where, Exception e)
        {
            Debug.LogError((owner is null ? "" : owner.GetType().Name + ".") + where + ": " + e);
        }

        // ---- life cycle ----

        static void Each(GameObject go, bool activeOnly, Action<GameObject> action)
        {
            if (go.destroyed || (activeOnly && !go.activeInHierarchy))
            {
                return;
            }
            action(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Each(child.gameObject, activeOnly, action);
            }
        }

        internal static void Wake(GameObject root)
        {
            if (deferDepth > 0 || root.prefab)
            {
                return;
            }
            Each(root, true, WakeObject);
        }

        static void WakeObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                WakeComponent(c);
            }
        }

        internal static void WakeComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || deferDepth > 0 || c.owner.prefab || c.destroyed || !c.owner.activeInHierarchy)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.owner.activeInHierarchy)
            {
                CallEnable(mb);
            }
        }

        internal static void Sleep(GameObject root)
        {
            Each(root, true, go =>
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        if (mb.onEnableCalled)
                        {
                            CallDisable(mb);
                        }
                        mb.StopAllCoroutines();
                    }
                }
            });
        }

        internal static void CallEnable(MonoBehaviour mb)
        {
            mb.onEnableCalled = true;
            Message(mb, "OnEnable");
        }

        internal static void CallDisable(MonoBehaviour mb)
        {
            mb.onEnableCalled = false;
            Message(mb, "OnDisable");
        }

        internal static void DestroyTree(GameObject root)
        {
            if (root.activeInHierarchy)
            {
                Sleep(root);
            }
            Each(root, false, go =>
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken)
                    {
                        Message(mb, "OnDestroy");
                    }
                    c.destroyed = true;
                }
                go.destroyed = true;
            });
            root.transform.AttachTo(null);
            objects.RemoveAll(go => go.destroyed);
        }

        internal static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.onEnableCalled)
                {
                    CallDisable(mb);
                }
                mb.StopAllCoroutines();
                if (mb.awoken)
                {
                    Message(mb, "OnDestroy");
                }
            }
            c.destroyed = true;
            c.owner.components.Remove(c);
        }

        static List<MonoBehaviour> Live()
        {
            var live = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken && !mb.destroyed)
                    {
                        live.Add(mb);
                    }
                }
            }
            return live;
        }

        static bool Running(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.owner.activeInHierarchy;
        }

        // ---- scenes and frames ----

        internal static void RegisterScene(string name, Action build) { scenes[name] = build; }

        internal static GameObject BuildDeferred(Func<GameObject> build, out List<GameObject> made)
        {
            List<GameObject> before = created;
            created = new List<GameObject>();
            GameObject result;
            using (Deferred())
            {
                result = build();
            }
            made = created;
            before.AddRange(made);
            created = before;
            return result;
        }

        internal static void WakeAll(List<GameObject> made)
        {
            foreach (GameObject go in made)
            {
                if (!go.destroyed && !go.prefab && go.activeInHierarchy)
                {
                    WakeObject(go);
                }
            }
        }

        internal static void LoadNow(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                // An unregistered scene throws here, whereas Unity logs this error and keeps the
                // current scene.
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            }
            pendingScene = null;
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.parent == null && !go.persistent && !go.destroyed)
                {
                    DestroyTree(go);
                }
            }
            currentScene = name;
            List<GameObject> made;
            BuildDeferred(() => { build(); return null; }, out made);
            WakeAll(made);
        }

        internal static void Frame()
        {
            if (pendingScene != null)
            {
                LoadNow(pendingScene);
            }
            frameCount++;
            // Time advances by the fixed FrameTime each frame, whereas Unity's deltaTime measures
            // the real time between frames.
            time += deltaTime;
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.started && Running(mb))
                {
                    mb.started = true;
                    Message(mb, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times, as often as its fixed timestep fits into the elapsed time.
            RunPhase("FixedUpdate");
            RunPhase("Update");
            Animator.EndClips();
            foreach (MonoBehaviour mb in Live())
            {
                foreach (Invocation inv in mb.invocations.ToArray())
                {
                    if (!mb.destroyed && time + 1e-6 >= inv.next)
                    {
                        inv.next += inv.repeat > 0 ? inv.repeat : deltaTime;
                        Message(mb, inv.method);
                    }
                }
            }
            ResumeCoroutines(false);
            RunPhase("LateUpdate");
            ResumeCoroutines(true);
            Input.EndFrame();
        }

        static void RunPhase(string name)
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started && Running(mb))
                {
                    Message(mb, name);
                }
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in Live())
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (co.Ready(endOfFrame) && mb.owner.activeInHierarchy)
                    {
                        co.Step();
                    }
                }
                mb.coroutines.RemoveAll(co => co.done);
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.parent == null)
                {
                    DestroyTree(go);
                }
            }
            objects.Clear();
            created.Clear();
            prefabs.Clear();
            scenes.Clear();
            Animator.playing.Clear();
            pendingScene = null;
            currentScene = null;
            frameCount = 0;
            time = 0;
            Input.EndFrame();
        }
    }

    /// <summary>
    /// Not Unity's API: the host program's and the tests' entry into the engine stand-in (registering
    /// scenes and prefabs, running frames, feeding input, choosing the save folder).
    /// </summary>
    public static class EngineHost
    {
        public static TextWriter Log = Console.Out;
        public static readonly List<string> Errors = new List<string>();

        public static float FrameTime
        {
            get { return Runtime.deltaTime; }
            set { Runtime.deltaTime = value; }
        }

        public static string CurrentScene { get { return Runtime.currentScene; } }

        public static IEnumerable<GameObject> Objects { get { return Runtime.SceneObjects(); } }

        public static void RegisterScene(string name, Action build) { Runtime.RegisterScene(name, build); }

        /// <summary>Builds a prefab: it stays out of the scene until Instantiate copies it.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            List<GameObject> made;
            GameObject prefab = Runtime.BuildDeferred(build, out made);
            foreach (GameObject go in made)
            {
                go.prefab = true;
            }
            Runtime.prefabs[path] = prefab;
        }

        /// <summary>Builds objects as a scene file lays them out, then wakes them (Awake, OnEnable).</summary>
        public static GameObject Build(Func<GameObject> build)
        {
            List<GameObject> made;
            GameObject root = Runtime.BuildDeferred(build, out made);
            Runtime.WakeAll(made);
            return root;
        }

        /// <summary>What the animation event at the end of the trigger's clip does, as the scene's clip holds it.</summary>
        public static void OnClipEnd(Animator animator, string trigger, Action animationEvent)
        {
            animator.clipEvents[trigger] = animationEvent;
        }

        public static void LoadScene(string name) { Runtime.LoadNow(name); }

        public static void Frame() { Runtime.Frame(); }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Runtime.deltaTime));
            for (int i = 0; i < frames; i++)
            {
                Runtime.Frame();
            }
        }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

        public static void Mouse(int button, bool held, Vector3 position)
        {
            Input.mousePosition = position;
            if (held && !Input.mouseHeld[button])
            {
                Input.mouseDown[button] = true;
            }
            else if (!held && Input.mouseHeld[button])
            {
                Input.mouseUp[button] = true;
            }
            Input.mouseHeld[button] = held;
        }

        public static void SetDataPath(string path)
        {
            Application.dataPath = path;
            PlayerPrefs.values = null;
        }

        /// <summary>Destroys every object, kept ones too, and forgets scenes, prefabs and time.</summary>
        public static void Reset()
        {
            Runtime.Reset();
            Errors.Clear();
            PlayerPrefs.values = null;
        }
    }
}
