/*
 * Opens and closes the panel by switching its own game object on and off.
 */
using UnityEngine;
using UnityEngine.UI;

public class Main_Help_Panel : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
