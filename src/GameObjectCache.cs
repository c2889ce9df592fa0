using System.Collections.Generic;
using UnityEngine;

namespace Phoenix
{
    /// <summary>
    /// A pool of GameObjects kept inactive under one root; when it runs dry it copies the first
    /// object it was given.
    /// </summary>
    public class GameObjectCache
    {
        private readonly GameObject _root;
        private readonly bool _activeOnFetch;
        private readonly Queue<GameObject> _objects = new Queue<GameObject>();
        private GameObject _template;

        public GameObjectCache(string name, bool activeOnFetch)
        {
            _root = new GameObject(name);
            _activeOnFetch = activeOnFetch;
        }

        public void Add(GameObject go)
        {
            if (_template == null)
            {
                _template = go;
            }
            go.SetActive(false);
            go.transform.SetParent(_root.transform);
            _objects.Enqueue(go);
        }

        public GameObject Fetch()
        {
            GameObject go = _objects.Count > 0 ? _objects.Dequeue() : Object.Instantiate<GameObject>(_template);
            go.SetActive(_activeOnFetch);
            return go;
        }
    }
}
