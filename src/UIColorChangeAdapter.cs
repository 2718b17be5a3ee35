/*
 * Component with empty Start and Update; attaching it has no effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorChangeAdapter : MonoBehaviour
{
    void Start () {
	}
	
	void Update () {
		
	}
}
