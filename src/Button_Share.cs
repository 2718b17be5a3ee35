/*
 * Hides its frame on iPhone builds and forwards share clicks to the main share popup.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;

public class Button_Share:MonoBehaviour
{
	public GameObject Frame;
	
	public void OnEnable()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Frame.SetActive(false);
		}
	}
		
	public void Click_Share()
	{
        Main.Instance.share_PanelPopUp.Click_Share();
	}
}
