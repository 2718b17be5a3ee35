/*
 * Plays the click sound, then opens the rank panel when this button is clicked.
 */
using UnityEngine;

public class Button_Rank : MonoBehaviour {

	public Main_Rank_Panel main_Rank_Panel;

	public void Click_Button()
    {
        Singleton<GameSoundManager>.Instance.PlayClick();

        main_Rank_Panel.Show();
    }

    public void OnEnable()
    {
    }
}
