// Stand-in for PathologicalGames PoolManager: named pools that spawn copies of prefab objects and reuse despawned ones.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        internal readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public bool ContainsKey(string poolName) { return pools.TryGetValue(poolName, out SpawnPool p) && p != null; }

        // An unknown name makes a new, empty pool (the scene's pool object), so the host only adds prefabs.
        public SpawnPool this[string poolName]
        {
            // For a name it does not hold, the real PoolManager's indexer throws
            // KeyNotFoundException; this stub creates the pool instead.
            get
            {
                if (!pools.TryGetValue(poolName, out SpawnPool pool) || pool == null)
                {
                    pool = new GameObject(poolName).AddComponent<SpawnPool>();
                    pool.poolName = poolName;
                    pools[poolName] = pool;
                }
                return pool;
            }
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();
    }

    public class SpawnPool : MonoBehaviour
    {
        // For the host: asked with (pool name, prefab name) when a name is not registered; null if none.
        public static Func<string, string, Transform> PrefabProvider;

        public string poolName = "";
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        public readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

        // For the host: registers a prefab under its object name (keep the prefab object inactive).
        public PrefabPool AddPrefab(Transform prefab)
        {
            var pp = new PrefabPool { prefab = prefab };
            prefabs[prefab.name] = prefab;
            prefabPools[prefab.name] = pp;
            return pp;
        }

        public Transform Spawn(string prefabName) { return Spawn(prefabName, null); }

        public Transform Spawn(string prefabName, Transform parent)
        {
            if (!prefabPools.ContainsKey(prefabName))
            {
                Transform prefab = PrefabProvider?.Invoke(poolName, prefabName);
                if (prefab == null) { Debug.LogError("SpawnPool " + poolName + ": no prefab " + prefabName); return null; }
                AddPrefab(prefab);
            }
            return Spawn(prefabPools[prefabName], parent);
        }

        public Transform Spawn(Transform prefab, Transform parent)
        {
            foreach (PrefabPool pp in prefabPools.Values)
                if (pp.prefab == prefab) return Spawn(pp, parent);
            return Spawn(AddPrefab(prefab), parent);
        }

        Transform Spawn(PrefabPool pp, Transform parent)
        {
            pp.despawned.RemoveAll(t => t == null);
            Transform inst;
            if (pp.despawned.Count > 0)
            {
                inst = pp.despawned[0];
                pp.despawned.RemoveAt(0);
            }
            else
            {
                inst = Instantiate(pp.prefab.gameObject).transform;
                inst.name += (pp.spawned.Count + pp.despawned.Count + 1).ToString("#000");
            }
            inst.position = pp.prefab.position;
            inst.rotation = pp.prefab.rotation;
            inst.parent = parent != null ? parent : transform;
            pp.spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        public bool IsSpawned(Transform instance)
        {
            foreach (PrefabPool pp in prefabPools.Values)
                if (pp.spawned.Contains(instance)) return true;
            return false;
        }

        public void Despawn(Transform instance) { Despawn(instance, transform); }

        public void Despawn(Transform instance, Transform parent)
        {
            foreach (PrefabPool pp in prefabPools.Values)
            {
                if (!pp.spawned.Remove(instance)) continue;
                pp.despawned.Add(instance);
                instance.gameObject.SetActive(false);
                instance.parent = parent;
                return;
            }
            Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " was not spawned here");
        }

        void OnDestroy()
        {
            if (PoolManager.Pools.pools.TryGetValue(poolName, out SpawnPool p) && ReferenceEquals(p, this))
                PoolManager.Pools.pools.Remove(poolName);
        }
    }
}
