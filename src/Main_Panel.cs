/*
 * Holds three character object references and does nothing when enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Main_Panel : MonoBehaviour
{
    public GameObject Character_10000;
    public GameObject Character_10100;
    public GameObject Character_10200;

    public void OnEnable()
    {
        
    }
}
