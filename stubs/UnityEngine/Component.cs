// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [EngineState] internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                OnEnabledChanged();
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && owner.activeInHierarchy; } }

        internal virtual void OnEnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        [EngineState] internal bool awoken;
        [EngineState] internal bool started;
        [EngineState] internal bool onEnableCalled;
        [EngineState] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        [EngineState] internal readonly List<Runtime.Invocation> invocations = new List<Runtime.Invocation>();

        internal override void OnEnabledChanged()
        {
            if (!awoken || !owner.activeInHierarchy || destroyed)
            {
                return;
            }
            if (enabled)
            {
                Runtime.CallEnable(this);
            }
            else
            {
                Runtime.CallDisable(this);
            }
        }

        /// <summary>Runs the routine up to its first yield now, and on from there as Unity does.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines)
            {
                co.done = true;
            }
            coroutines.Clear();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invocations.Add(new Runtime.Invocation { method = methodName, next = Time.time + time, repeat = repeatRate });
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal bool atEndOfFrame;
        internal int afterFrame;
        internal double resumeAt;
        internal Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done || endOfFrame != atEndOfFrame)
            {
                return false;
            }
            if (waitingFor != null)
            {
                return waitingFor.done;
            }
            return Runtime.frameCount > afterFrame && Runtime.time + 1e-6 >= resumeAt;
        }

        internal void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Runtime.ReportException(owner, "coroutine", e);
                    more = false;
                    stack.Clear();
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                atEndOfFrame = current is WaitForEndOfFrame;
                waitingFor = current as Coroutine;
                afterFrame = atEndOfFrame ? Runtime.frameCount - 1 : Runtime.frameCount;
                resumeAt = current is WaitForSeconds ? Runtime.time + ((WaitForSeconds)current).seconds : 0;
                return;
            }
            done = true;
        }
    }
}
