// Stands in for PathologicalGames' pool manager (SpawnPool): Spawn reuses a despawned instance or makes one.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// A pool component. The scene fills "prefabs"; instances are made under the pool's transform
    /// and kept; a despawned (inactive) instance of the same prefab is reused before a new one is made.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public List<Transform> prefabs = new List<Transform>();

        private readonly List<KeyValuePair<string, Transform>> _instances = new List<KeyValuePair<string, Transform>>();

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform inst = null;
            foreach (KeyValuePair<string, Transform> entry in _instances)
            {
                if (entry.Key == prefabName && !entry.Value.gameObject.activeSelf)
                {
                    inst = entry.Value;
                    break;
                }
            }

            if (inst == null)
            {
                Transform prefab = prefabs.Find(p => p.gameObject.name == prefabName);
                inst = Instantiate(prefab);
                inst.SetParent(transform);
                _instances.Add(new KeyValuePair<string, Transform>(prefabName, inst));
            }

            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
        }
    }
}
