/*
 * Pools of GameObjects, one per prefab. WarmPool makes instances up front (through the given
 * function when there is one, else by instantiating the prefab) and keeps them inactive.
 * SpawnObject reuses an inactive instance of that prefab, or instantiates a new one when none is
 * left, places it, activates it and raises OnSpawnEvent with it. ReleaseObject deactivates an
 * instance and keeps it for reuse; an object that came from no pool is destroyed instead.
 * Instances destroyed meanwhile (by a scene load, or with their parent) are dropped. ResetPool
 * destroys the kept instances and forgets every pool; spawned instances stay where they are.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.Pooling
{
    public static class PoolManager
    {
        private class Pool
        {
            public GameObject Prefab;
            public Func<GameObject> Create;
            public readonly List<GameObject> Released = new List<GameObject>();
        }

        private static readonly Dictionary<GameObject, Pool> _poolsByPrefab = new Dictionary<GameObject, Pool>();
        private static readonly Dictionary<GameObject, Pool> _poolsByInstance = new Dictionary<GameObject, Pool>();

        public static event Action<GameObject> OnSpawnEvent;

        public static void WarmPool(GameObject prefab, int size)
        {
            WarmPool(prefab, size, null);
        }

        public static void WarmPool(GameObject prefab, int size, Func<GameObject> warmFunc)
        {
            if (prefab == null)
            {
                return;
            }

            Pool pool = GetPool(prefab);
            if (warmFunc != null)
            {
                pool.Create = warmFunc;
            }

            DropDestroyed(pool);
            while (pool.Released.Count < size)
            {
                GameObject go = Create(pool);
                if (go == null)
                {
                    break;
                }

                go.SetActive(false);
                pool.Released.Add(go);
            }
        }

        public static void ResetPool()
        {
            foreach (Pool pool in _poolsByPrefab.Values)
            {
                for (int i = 0; i < pool.Released.Count; i++)
                {
                    if (pool.Released[i] != null)
                    {
                        UnityEngine.Object.Destroy(pool.Released[i]);
                    }
                }
            }

            _poolsByPrefab.Clear();
            _poolsByInstance.Clear();
        }

        public static GameObject SpawnObject(GameObject prefab)
        {
            if (prefab == null)
            {
                return null;
            }

            return SpawnObject(prefab, prefab.transform.position, prefab.transform.rotation);
        }

        public static GameObject SpawnObject(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (prefab == null)
            {
                return null;
            }

            Pool pool = GetPool(prefab);
            DropDestroyed(pool);
            GameObject go;
            if (pool.Released.Count > 0)
            {
                go = pool.Released[pool.Released.Count - 1];
                pool.Released.RemoveAt(pool.Released.Count - 1);
                go.transform.SetParent(null);
            }
            else
            {
                go = Create(pool);
                if (go == null)
                {
                    return null;
                }
            }

            Transform trans = go.transform;
            trans.position = position;
            trans.rotation = rotation;
            go.SetActive(true);

            if (OnSpawnEvent != null)
            {
                OnSpawnEvent(go);
            }

            return go;
        }

        public static void ReleaseObject(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            Pool pool;
            if (!_poolsByInstance.TryGetValue(go, out pool))
            {
                UnityEngine.Object.Destroy(go);
                return;
            }

            go.SetActive(false);
            if (!pool.Released.Contains(go))
            {
                pool.Released.Add(go);
            }
        }

        private static Pool GetPool(GameObject prefab)
        {
            Pool pool;
            if (!_poolsByPrefab.TryGetValue(prefab, out pool))
            {
                pool = new Pool();
                pool.Prefab = prefab;
                _poolsByPrefab.Add(prefab, pool);
            }

            return pool;
        }

        private static GameObject Create(Pool pool)
        {
            GameObject go = pool.Create != null
                ? pool.Create()
                : UnityEngine.Object.Instantiate(pool.Prefab) as GameObject;
            if (go != null)
            {
                _poolsByInstance[go] = pool;
            }

            return go;
        }

        private static void DropDestroyed(Pool pool)
        {
            for (int i = pool.Released.Count - 1; i >= 0; i--)
            {
                GameObject go = pool.Released[i];
                if (go == null)
                {
                    pool.Released.RemoveAt(i);
                    // A destroyed object still works as a dictionary key (reference identity).
                    _poolsByInstance.Remove(go);
                }
            }
        }
    }
}
