// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform. World position is the
// parent's world position plus the local position (no rotated or scaled parents are needed).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [EngineState] internal Transform parentTransform;
        [EngineState] internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localPosition;
        private Vector3 _localScale = Vector3.one;
        private Vector3 _localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        /// <summary>Keeps the world position, as Unity does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            AttachTo(newParent);
            position = world;
            if (wasActive != gameObject.activeInHierarchy)
            {
                if (wasActive)
                {
                    Runtime.Sleep(gameObject);
                }
                else
                {
                    Runtime.Wake(gameObject);
                }
            }
        }

        internal void AttachTo(Transform newParent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? _localPosition : parentTransform.position + _localPosition; }
            set { _localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        /// <summary>
        /// Reads and writes the local angles and ignores the parents; Unity's rotation is the world
        /// rotation.
        /// </summary>
        public Quaternion rotation
        {
            get { return Quaternion.Euler(_localEulerAngles); }
            set { localEulerAngles = value.eulerAngles; }
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }

        public void Translate(Vector3 translation) { _localPosition = _localPosition + translation; }

        public void Rotate(Vector3 eulers) { localEulerAngles = _localEulerAngles + eulers; }

        /// <summary>The direct child with this name, or null.</summary>
        public Transform Find(string childName)
        {
            foreach (Transform child in children)
            {
                if (child.gameObject.name == childName)
                {
                    return child;
                }
            }
            return null;
        }

        public Transform FindChild(string childName) { return Find(childName); }
    }

    /// <summary>Anchors sit at the parent's centre, so the anchored position is the local position.</summary>
    public class RectTransform : Transform
    {
        private Vector2 _sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }
    }
}
