/*
 * When this object is destroyed, it clears the effect objects parented under five anchor
 * transforms. For each non-null anchor, it first despawns every child that the "PoolManager" pool
 * reports as spawned. It then detaches whatever children are still attached by setting their
 * parent to null. Children the pool does not own are moved to the scene root rather than being
 * destroyed along with this object.
 */
using PathologicalGames;
using UnityEngine;

public class CharacterFXPositonController : MonoBehaviour {

    /// <summary>
    /// These are the anchors effects are parented under; any of them may be null, and OnDestroy
    /// skips null ones.
    /// </summary>
    public Transform Position_FxGun;
    public Transform Position_FxDash;
    public Transform Position_FxHit;
    public Transform Position_FxHeal;
    public Transform Position_FxLvUp;



    public void OnDestroy() {
        if(Position_FxGun != null) {
            int childCount = Position_FxGun.childCount;
            // Iterates from the last child down, so if despawning removes a child from this
            // anchor, the indices still to visit do not shift.
            for(int i = childCount - 1; i >= 0; i--) {
                if(PoolManager.Pools["PoolManager"].IsSpawned(Position_FxGun.GetChild(i))) {
                    PoolManager.Pools["PoolManager"].Despawn(Position_FxGun.GetChild(i));
                }
            }
            // Re-reads childCount because the despawn pass can change it; every child still
            // attached, pooled or not, is detached next.
            childCount = Position_FxGun.childCount;
            for(int i = childCount - 1; i >= 0; i--) {
                // Each SetParent(null) removes the child from this anchor's list, which is why
                // this loop also runs backwards; detaching keeps the child from being destroyed
                // with its parent.
                Position_FxGun.GetChild(i).SetParent(null);
            }
        }
        // Same despawn-then-detach sequence for the dash anchor.
        if(Position_FxDash != null) {
            int childCount = Position_FxDash.childCount;
            for(int i = childCount - 1; i >= 0; i--) {
                if(PoolManager.Pools["PoolManager"].IsSpawned(Position_FxDash.GetChild(i))) {
                    PoolManager.Pools["PoolManager"].Despawn(Position_FxDash.GetChild(i));
                }
            }
            childCount = Position_FxDash.childCount;
            for(int i = childCount - 1; i >= 0; i--) {
                Position_FxDash.GetChild(i).SetParent(null);
            }
        }
        // Same sequence for the hit anchor.
        if(Position_FxHit != null) {
            int childCount = Position_FxHit.childCount;
            for(int i = childCount - 1; i >= 0; i--) {
                if(PoolManager.Pools["PoolManager"].IsSpawned(Position_FxHit.GetChild(i))) {
                    PoolManager.Pools["PoolManager"].Despawn(Position_FxHit.GetChild(i));
                }
            }
            childCount = Position_FxHit.childCount;
            for(int i = childCount - 1; i >= 0; i--) {
                Position_FxHit.GetChild(i).SetParent(null);
            }
        }
        // Same sequence for the heal anchor.
        if(Position_FxHeal != null) {
            int childCount = Position_FxHeal.childCount;
            for(int i = childCount - 1; i >= 0; i--) {
                if(PoolManager.Pools["PoolManager"].IsSpawned(Position_FxHeal.GetChild(i))) {
                    PoolManager.Pools["PoolManager"].Despawn(Position_FxHeal.GetChild(i));
                }
            }
            childCount = Position_FxHeal.childCount;
            for(int i = childCount - 1; i >= 0; i--) {
                Position_FxHeal.GetChild(i).SetParent(null);
            }
        }
        // Same sequence for the level-up anchor.
        if(Position_FxLvUp != null) {
            int childCount = Position_FxLvUp.childCount;
            for(int i = childCount - 1; i >= 0; i--) {
                if(PoolManager.Pools["PoolManager"].IsSpawned(Position_FxLvUp.GetChild(i))) {
                    PoolManager.Pools["PoolManager"].Despawn(Position_FxLvUp.GetChild(i));
                }
            }
            childCount = Position_FxLvUp.childCount;
            for(int i = childCount - 1; i >= 0; i--) {
                Position_FxLvUp.GetChild(i).SetParent(null);
            }
        }
    }
}
