// Stand-in for PoolManager (PathologicalGames): named pools of prefabs made by the host;
// Spawn reuses a despawned instance or makes one, Despawn switches it off and keeps it under the
// pool's own group object.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
        public SpawnPool this[string poolName] => pools[poolName];
        /// <summary>Makes (or replaces) the pool of that name.</summary>
        public SpawnPool Create(string poolName) => pools[poolName] = new SpawnPool { group = new GameObject(poolName).transform };
        internal void Clear() => pools.Clear();
    }

    public class SpawnPool
    {
        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>();
        readonly List<(Transform inst, string prefab)> despawned = new List<(Transform, string)>();
        public Transform group;

        /// <summary>Adds a prefab under its name; the host keeps it switched off.</summary>
        public void Add(GameObject prefab) => prefabs[prefab.name] = prefab;

        public Transform Spawn(string prefabName)
        {
            despawned.RemoveAll(d => d.inst == null);
            int i = despawned.FindIndex(d => d.prefab == prefabName);
            Transform inst;
            if (i >= 0) { inst = despawned[i].inst; despawned.RemoveAt(i); }
            else
            {
                inst = Object.Instantiate(prefabs[prefabName]).transform;
                inst.gameObject.SetActive(false);
            }
            inst.SetParent(null);
            spawned[inst] = prefabName;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance, out var prefab)) return;
            despawned.Add((instance, prefab));
            instance.gameObject.SetActive(false);
            instance.SetParent(group);
        }

        public bool IsSpawned(Transform instance) => instance != null && spawned.ContainsKey(instance);
        public int CountSpawned => spawned.Keys.Count(t => t != null);
    }
}
