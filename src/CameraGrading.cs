/*
 * Component whose enable handler is empty; it has no behaviour.
 */
using UnityEngine;
using UniRx;
using PathologicalGames;

public class CameraGrading : MonoBehaviour
{
    public void OnEnable()
    {
        
    }
}
