/*
 * Logs an offline-start analytics event, plays a click sound, and starts the game.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;

public class Button_Start_Offline : MonoBehaviour
{

	public void Click_Button()
	{
		Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_UI("Button", "GameStart_Offline");
        Singleton<GameSoundManager>.Instance.PlayClick();
        Singleton<GameStartManager>.Instance.GameStart();
	}
}
