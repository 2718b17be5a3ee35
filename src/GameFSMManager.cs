/*
 * Thin wrappers over the "PoolManager" pool: Spawn fetches an instance by prefab name, and Despawn
 * acts only on transforms the pool reports as spawned.
 */
using PathologicalGames;
using UnityEngine;

public class GameFSMManager : MonoBehaviour {

    public Transform Spawn(string prefabName) {
        return PoolManager.Pools["PoolManager"].Spawn(prefabName);
    }

    public void Despawn(Transform tr) {
        if(PoolManager.Pools["PoolManager"].IsSpawned(tr)) {
            PoolManager.Pools["PoolManager"].Despawn(tr);
        }
    }
}
