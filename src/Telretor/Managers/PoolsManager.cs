/*
 * Builds one Pool per poolable prefab, keyed by the prefab's runtime type, and looks pools and
 * their elements up by exact type or by base type. Initialize must run after
 * PrefabsManager.Initialize, because the prefab list depends on the scene folder chosen there.
 * Lookups by base type are cached, and Clear empties every collection.
 */
using System;
using Telretor.Entities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telretor.Managers
{
    public static class PoolsManager
    {
        /// <summary>
        /// Both are null until Initialize runs, so lookups before then throw.
        /// </summary>
        private static List<Pool> pools;
        private static Dictionary<Type, Pool> poolsByTypes;
        /// <summary>
        /// Caches the result of GetPools per base type. It is emptied only by Clear.
        /// </summary>
        private static Dictionary<Type, Pool[]> poolsInheritance = new Dictionary<Type, Pool[]>();

        #region Methods

        public static void Initialize()
        {
            pools = new List<Pool>();
            poolsByTypes = new Dictionary<Type, Pool>();

            var elements = GetPoolable();

            foreach (var element in elements)
            {
                var newpool = new Pool(element);
                pools.Add(newpool);
                // Add throws if two poolable prefabs share a runtime type, including one in the
                // scene folder and one in Public.
                poolsByTypes.Add(element.GetType(), newpool);
            }
        }

        public static T CreateElement<T>() where T : Node
        {
            return GetPool<T>().Create() as T;
        }

        public static Node CreateElement(Type type)
        {
            return GetPool(type).Create();
        }

        public static Pool GetPool<T>() where T : Node
        {
            // The type must match exactly; a missing type throws KeyNotFoundException. Use
            // GetPools to include subclasses.
            return poolsByTypes[typeof(T)];
        }

        public static Pool GetPool(Type type)
        {
            return poolsByTypes[type];
        }

        /**
         * Returns all pools where T type is derived or inherited types 
         */
        public static IEnumerable<Pool> GetPools<T>() where T : Node
        {
            Type baseType = typeof(T);

            if (poolsInheritance.ContainsKey(baseType))
            {
                return poolsInheritance[baseType];
            }

            // A pool matches when its reference prefab is of the base type or derives from it. For
            // example, a base Node type would match every pool.
            var inheritance = pools.Where(pool =>
            {
                var type = pool.GetReference().GetType();
                return type == baseType || type.IsSubclassOf(baseType);
            }).ToArray();

            poolsInheritance.Add(baseType, inheritance);

            return poolsInheritance[baseType];
        }
        
        public static IEnumerable<T> GetPoolElements<T>() where T : Node
        {
            return GetPool<T>().GetElements().Cast<T>();
        }

        public static IEnumerable<T> GetPoolsElements<T>() where T : Node
        {
            foreach (var pool in GetPools<T>())
            {
                // The typed foreach casts each element to T. Elements come from every pool that
                // GetPools matched.
                foreach (T element in pool.GetElements())
                {
                    yield return element;
                }
            }
        }

        public static IEnumerable<T> GetPoolActiveElements<T>() where T : Node
        {
            // ToList takes a snapshot of the active elements, so the caller can activate or
            // release elements while iterating.
            return GetPool<T>().GetActiveElements().ToList().Cast<T>();
        }

        public static IEnumerable<T> GetPoolsActiveElements<T>() where T : Node
        {
            foreach (var pool in GetPools<T>())
            {
                foreach (T element in pool.GetActiveElements().ToList())
                {
                    yield return element;
                }
            }
        }

        /// <summary>
        /// Keeps only prefabs from the default paths whose runtime type implements IPoolable.
        /// </summary>
        static IEnumerable<Node> GetPoolable()
        {
            foreach (var element in PrefabsManager.GetPrefabs())
            {
                if (typeof(IPoolable).IsAssignableFrom(element.GetType()))
                {
                    yield return element;
                }
            }
        }

        public static void Clear()
        {
            // The null checks allow Clear before Initialize. poolsInheritance is created at
            // declaration, so it needs no check.
            pools?.Clear();
            poolsByTypes?.Clear();
            poolsInheritance.Clear();

            Resources.UnloadUnusedAssets();
        }

        #endregion
    }
}
