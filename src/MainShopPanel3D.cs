using UnityEngine;
using DG.Tweening;

public class MainShopPanel3D : MonoBehaviour
{
    /// <summary>
    /// Starts hidden whatever its state in the scene, so another script has to activate it.
    /// </summary>
    void Awake()
    {
        gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }
}
