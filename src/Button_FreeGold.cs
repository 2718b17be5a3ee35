/*
 * Logs an analytics UI event, then opens the free-gold panel.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;

public class Button_FreeGold:MonoBehaviour
{
	public void Click_Button()
	{
		Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_UI("Button", "ShowFreeGold");
		Main.Instance.main_FreeGold.Show();

    }
}
