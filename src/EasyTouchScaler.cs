/*
 * Component whose OnEnable hook does nothing.
 */
using UnityEngine;

public class EasyTouchScaler : MonoBehaviour {

    public void OnEnable() {
    }
}
