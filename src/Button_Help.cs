/*
 * Opens a fixed web page in the external browser when clicked.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;

public class Button_Help:MonoBehaviour
{
	public void Click_Button()
	{
        Application.OpenURL("https://www.studio-community.example/");
	}
}
