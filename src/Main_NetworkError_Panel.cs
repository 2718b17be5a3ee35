/*
 * On button click, restarts the network manager's HTTP request and hides its network-lost object.
 */
using UnityEngine;

public class Main_NetworkError_Panel : MonoBehaviour {

    void Start () {
	
	}
	
	void Update () {
	
	}

    public void Click_Button()
    {
        Singleton<NetworkManager>.Instance.Start_HTTPRequest();
        Singleton<NetworkManager>.Instance.NetworkLost.SetActive(false);
    }
}
