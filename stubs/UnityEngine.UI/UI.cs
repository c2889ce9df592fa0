// Stand-in for Unity's UI package (UnityEngine.UI), UnityEngine.Events, UnityEngine.SceneManagement
// and TextMesh Pro (TMPro): UI components hold their values; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { _listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The load happens at the start of the next frame, as in Unity.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Runtime.pendingScene = sceneName; }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        private Color _color = Color.white;
        private bool _raycastTarget = true;
        private Material _material;

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public bool raycastTarget
        {
            get { return _raycastTarget; }
            set { _raycastTarget = value; }
        }

        public Material material
        {
            // This creates and keeps a new Material named after the object on first read, whereas
            // Unity returns its shared default material when none was set.
            get { return _material ?? (_material = new Material { name = name }); }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>The quad this graphic would draw, after its mesh effects have modified it.</summary>
        public List<UIVertex> BuildMesh()
        {
            Vector2 size = rectTransform != null ? rectTransform.sizeDelta : new Vector2(0, 0);
            float w = size.x / 2, h = size.y / 2;
            var quad = new List<UIVertex>();
            foreach (var corner in new[] { new Vector3(-w, -h), new Vector3(-w, h), new Vector3(w, h), new Vector3(w, h), new Vector3(w, -h), new Vector3(-w, -h) })
            {
                quad.Add(new UIVertex { position = corner, color = _color });
            }
            var vh = new VertexHelper(quad);
            foreach (BaseMeshEffect effect in gameObject.GetComponentsInChildren<BaseMeshEffect>(true))
            {
                if (effect.gameObject == gameObject)
                {
                    effect.ModifyMesh(vh);
                }
            }
            var result = new List<UIVertex>();
            vh.GetUIVertexStream(result);
            return result;
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        private bool _interactable = true;

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }
    }

    public class Button : Selectable
    {
        private UnityEvent _onClick = new UnityEvent();

        public UnityEvent onClick { get { return _onClick; } }
    }

    public class Slider : Selectable
    {
        private float _value;

        public float value
        {
            get { return _value; }
            // This clamps to 0..1 and raises no event, whereas Unity clamps to minValue..maxValue
            // and invokes onValueChanged when the value changes.
            set { _value = Mathf.Clamp01(value); }
        }
    }

    public class Toggle : Selectable
    {
        private bool _isOn;
        private UnityEvent<bool> _onValueChanged = new UnityEvent<bool>();

        public UnityEvent<bool> onValueChanged { get { return _onValueChanged; } }

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    _onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        private float _horizontalNormalizedPosition;

        public float horizontalNormalizedPosition
        {
            get { return _horizontalNormalizedPosition; }
            // This only stores the value and moves nothing, whereas Unity's setter repositions the
            // content and its getter reads the position back from the content.
            set { _horizontalNormalizedPosition = value; }
        }
    }

    public class VertexHelper
    {
        readonly List<UIVertex> _vertices = new List<UIVertex>();

        public VertexHelper(List<UIVertex> stream) { _vertices.AddRange(stream); }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(_vertices);
        }

        public void Clear() { _vertices.Clear(); }

        public void AddUIVertexTriangleStream(List<UIVertex> verts) { _vertices.AddRange(verts); }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text { get; set; }
    }
}
