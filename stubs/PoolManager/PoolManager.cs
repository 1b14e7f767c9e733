// Stand-in for PoolManager (PathologicalGames): PoolManager.Pools, the spawn pools by name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>
    /// The pools by name. A pool is made on first use, as a GameObject of that name in the current
    /// scene, so a scene load (which destroys it) gives new pools.
    /// </summary>
    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get
            {
                if (pools.TryGetValue(key, out SpawnPool pool) && pool != null) return pool;
                pool = new GameObject(key).AddComponent<SpawnPool>();
                pool.poolName = key;
                return pools[key] = pool;
            }
        }
    }
}
