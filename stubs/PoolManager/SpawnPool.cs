// Stand-in for PoolManager (PathologicalGames): SpawnPool, instances of prefabs kept for reuse.
// The prefab of a name is the Resources prefab "<pool name>/<prefab name>" (e.g. UIPool/SeatItem).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        /// <summary>Every instance this pool made, with the name of its prefab.</summary>
        private readonly Dictionary<Transform, string> made = new Dictionary<Transform, string>(ReferenceEqualityComparer.Instance);
        private readonly List<Transform> despawned = new List<Transform>();

        public Transform Spawn(string prefabName) => Spawn(prefabName, null);

        /// <summary>
        /// A despawned instance of the prefab, or a new one named as the prefab; it is activated and
        /// put under the parent (or the pool) at local position zero with no rotation.
        /// </summary>
        public Transform Spawn(string prefabName, Transform parent)
        {
            despawned.RemoveAll(t => t == null);
            Transform inst = despawned.Find(t => made[t] == prefabName);
            if (inst != null)
            {
                despawned.Remove(inst);
                inst.gameObject.SetActive(true);
            }
            else
            {
                GameObject prefab = Resources.Load<GameObject>(poolName + "/" + prefabName);
                if (prefab == null)
                {
                    Debug.LogError("SpawnPool " + poolName + ": prefab '" + prefabName + "' not found");
                    return null;
                }
                inst = Instantiate(prefab).transform;
                inst.name = prefabName;
                made[inst] = prefabName;
            }
            inst.SetParent(parent != null ? parent : transform, false);
            inst.localPosition = Vector3.zero;
            inst.localRotation = Quaternion.identity;
            return inst;
        }

        public void Despawn(Transform instance) => Despawn(instance, null);

        /// <summary>Deactivates the instance and keeps it, under the parent (or the pool), for reuse.</summary>
        public void Despawn(Transform instance, Transform parent)
        {
            if (!made.ContainsKey(instance) || despawned.Contains(instance))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + instance.name + (made.ContainsKey(instance)
                    ? " has already been despawned. You cannot despawn something more than once!" : " not found in SpawnPool"));
                return;
            }
            instance.gameObject.SetActive(false);
            instance.SetParent(parent != null ? parent : transform, false);
            despawned.Add(instance);
        }
    }
}
