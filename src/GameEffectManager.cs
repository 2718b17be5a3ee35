/*
 * Plays pooled effects from the "GamePlayPoolManager" pool, parented under EffectPos. The box
 * crash effect appears at a world position and is despawned after one second. The honey effect
 * moves along a two-point Catmull-Rom path to an end position while shrinking. After half a second
 * it is despawned and the Honey_Anim animator replays its Play state from the start.
 */
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UniRx;
using UnityEngine;

public class GameEffectManager : MonoBehaviour {
    public Transform EffectPos;
    public Animator Honey_Anim;

    public void Play_fx_Box_Crash(Vector3 worldPos) {
        var effect = PoolManager.Pools["GamePlayPoolManager"].Spawn("fx_Box_Crash");
        effect.SetParent(EffectPos);
        effect.position = worldPos;
        effect.localScale = new Vector3(1, 1, 1);
        effect.localEulerAngles = Vector3.zero;

        // Despawns only if the pool still reports the effect as spawned, so an effect already
        // returned elsewhere is left alone.
        Observable.Timer(System.TimeSpan.FromSeconds(1))
            .Subscribe(_ => {
                if(PoolManager.Pools["GamePlayPoolManager"].IsSpawned(effect)) {
                    PoolManager.Pools["GamePlayPoolManager"].Despawn(effect);
                }
            });
    }

    public void Play_fx_GetHoney(Vector3 startWorldPos, Vector3 endWorldPos) {
        var effect = PoolManager.Pools["GamePlayPoolManager"].Spawn("fx_Honey");
        effect.SetParent(EffectPos);
        // Every point on the path shares the same -10 z offset, so the effect stays on one depth
        // plane while it moves.
        effect.position = startWorldPos + new Vector3(0, 0, -10);
        effect.localScale = new Vector3(1.25f, 1.25f, 1);
        effect.localEulerAngles = Vector3.zero;

        List<Vector3> pos = new List<Vector3>();
        // The middle waypoint takes the x midpoint and the end y; for example, start (0,0,0) and
        // end (4,2,0) give waypoint (2,2,-10) and then (4,2,-10).
        pos.Add(new Vector3(startWorldPos.x - (startWorldPos.x - endWorldPos.x) / 2, endWorldPos.y, 0) + new Vector3(0, 0, -10));
        pos.Add(endWorldPos + new Vector3(0, 0, -10));
        effect.DOPath(pos.ToArray(), 0.5f, PathType.CatmullRom, PathMode.Ignore);
        effect.DOScale(new Vector3(0.5f, 0.5f, 1), 0.5f);
        // The delay matches the 0.5-second path and scale tweens, so the despawn and the animator
        // replay happen as the movement ends.
        Observable.Timer(System.TimeSpan.FromSeconds(0.5))
            .Subscribe(_ => {
                if(PoolManager.Pools["GamePlayPoolManager"].IsSpawned(effect)) {
                    PoolManager.Pools["GamePlayPoolManager"].Despawn(effect);
                }
                Honey_Anim.Play("Play", -1, 0);
            });
    }
}
