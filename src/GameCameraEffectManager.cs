/*
 * Holds a texture field and two empty effect toggle methods.
 */
using UnityEngine;

public class GameCameraEffectManager : MonoBehaviour {

    public Texture sephia3;
    
    public void EffectOn() {
        
    }

    public void EffectOff() {

    }

}
