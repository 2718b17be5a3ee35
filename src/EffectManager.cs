/*
 * Singleton that shows shield effects and arrow hits. Shield effects are new instances of the
 * source prefabs, placed at the origin of the given parent transform. Arrow hits are spawned from
 * the "PoolManager_Game" pool at the source position. One second later, the Timer coroutine
 * detaches and despawns each hit if the pool still reports it as spawned.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class EffectManager : Singleton<EffectManager> {

    public GameObject Src_Effect_Shield;
    public GameObject Src_Effect_Shield_End;

    protected EffectManager() { }

    public void ShowEffect_Shield(Transform p) {
        GameObject effect = GameObject.Instantiate(Src_Effect_Shield);
        effect.transform.SetParent(p);
        effect.transform.localPosition = Vector3.zero;
    }

    public void ShowEffect_Shield_End(Transform p) {
        GameObject effect = GameObject.Instantiate(Src_Effect_Shield_End);
        effect.transform.SetParent(p);
        effect.transform.localPosition = Vector3.zero;
    }

    public void PlayArrowHit(Transform src) {
        Transform t = PoolManager.Pools["PoolManager_Game"].Spawn("ArrowHit");
        t.position = src.position;
        StartCoroutine("Timer", t);
    }

    IEnumerator Timer(Transform src) {
        yield return new WaitForSeconds(1);
        if(PoolManager.Pools["PoolManager_Game"].IsSpawned(src)) {
            src.SetParent(null);
            PoolManager.Pools["PoolManager_Game"].Despawn(src);
        }
    }
}
