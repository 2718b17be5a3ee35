/*
 * Opens the assigned pause UI when clicked.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;
	
public class Button_GamePause:MonoBehaviour
{
	public GamePauseUI gamePauseUI;
		
	public void ClickButton()
	{
		gamePauseUI.Show();
	}
}
