/*
 * Restarts the Move animation from its beginning each time the object is enabled.
 */
using UnityEngine;

public class DummyPlayDoves : MonoBehaviour {

    public Animator anim;

    public void OnEnable() {
        anim.Play("Move", -1, 0);
    }
}
