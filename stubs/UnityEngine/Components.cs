// Stand-in for the Unity engine (UnityEngine): the built-in components and assets the scripts use.
// Nothing is drawn or played: each holds the state a script sets and reads back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour { }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    /// <summary>
    /// Every state plays a one second clip from the moment the animator is enabled. A trigger plays
    /// its clip; when the clip ends, the event the scene gave it runs (an inactive animator stops it).
    /// </summary>
    public class Animator : Behaviour
    {
        internal static readonly List<Animator> playing = new List<Animator>();
        internal Dictionary<string, System.Action> clipEvents = new Dictionary<string, System.Action>();
        [EngineState] private System.Action _clipEvent;
        [EngineState] private double _clipEnd;
        private float _enabledAt;

        public string lastTrigger { get; private set; }

        internal override void OnEnabledChanged()
        {
            if (enabled)
            {
                _enabledAt = Time.time;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = Time.time - _enabledAt };
        }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            System.Action clipEvent;
            if (clipEvents.TryGetValue(name, out clipEvent))
            {
                _clipEvent = clipEvent;
                _clipEnd = Runtime.time + 1;
                playing.Remove(this);
                playing.Add(this);
            }
        }

        internal static void EndClips()
        {
            foreach (Animator animator in playing.ToArray())
            {
                if (animator.destroyed || !animator.gameObject.activeInHierarchy)
                {
                    playing.Remove(animator);
                }
                else if (Runtime.time + 1e-6 >= animator._clipEnd)
                {
                    playing.Remove(animator);
                    animator._clipEvent();
                }
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    /// <summary>Plays while its object is active, from the start (Unity's play on awake).</summary>
    public class ParticleSystem : Component
    {
        private bool _stopped;

        public bool isPlaying { get { return !_stopped && gameObject.activeInHierarchy; } }

        public void Play() { _stopped = false; }

        public void Stop() { _stopped = true; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value) { _offsets[name] = value; }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 value;
            return _offsets.TryGetValue(name, out value) ? value : new Vector2(0, 0);
        }
    }

    /// <summary>Art is missing: a sprite is a blank placeholder known by its name.</summary>
    public class Sprite : Object
    {
        public Sprite() { }

        public Sprite(string name) { this.name = name; }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
