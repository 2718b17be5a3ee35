/*
 * Plays a click sound, then opens the store URL taken from StaticSet.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;

public class Button_Rate:MonoBehaviour
{
	public void Click_Button()
	{
        Singleton<GameSoundManager>.Instance.PlayClick();
		Application.OpenURL(Singleton<StaticSet>.Instance.OpenURLStore);
	}
}
