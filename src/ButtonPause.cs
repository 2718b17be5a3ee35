/*
 * Pauses the game timeline and shows the pause screen when clicked.
 */
using UnityEngine;
using UniRx;
	
public class ButtonPause:MonoBehaviour
{
	
	public void ClickButton()
	{
		Singleton<GameTimelineManager>.Instance.SetState(GameTimelineManager.State.GamePause);
		Main.Instance.game_Pause.Show();
	}
}
