/*
 * Plays a click sound, logs an online-start analytics event, and starts the game through the same
 * path as the offline button.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;

public class Button_Start_Online : MonoBehaviour
{
	public void Click_Button()
	{
        Singleton<GameSoundManager>.Instance.PlayClick();
        Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_UI("Button", "GameStart_Online");
		Singleton<GameStartManager>.Instance.GameStart();
	}
}
