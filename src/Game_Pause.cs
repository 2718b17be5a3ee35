/*
 * Pause screen with show, home and resume actions. Show displays the banner ad, the gameplay UI
 * and the main object, hides the main panel and turns off touch input. Home hides the pause
 * screen, resets the game, turns touch back on and tries an interstitial ad, logging any exception
 * instead of letting it propagate. Resume returns the timeline to GamePlay, hides the main object
 * and the pause object, and turns touch back on.
 */
using UnityEngine;

public class Game_Pause : MonoBehaviour {
    public void Show() {
        Singleton<AdmobManager>.Instance.ShowBanner();
        Singleton<GameStartManager>.Instance.gamePlay_UI.gameObject.SetActive(true);
        Singleton<GameStartManager>.Instance.main.gameObject.SetActive(true);
        Singleton<GameStartManager>.Instance.main_Panel.gameObject.SetActive(false);

        // Touch input stays off while the pause screen is shown, so gameplay receives no touches.
        GamePlay.Instance.touchManager.gameObject.SetActive(false);

        this.gameObject.SetActive(true);
    }

    public void Click_Replay() {
        
    }

    public void Click_Home() {
        this.gameObject.SetActive(false);
        Singleton<GameSoundManager>.Instance.PlayClick();
        Singleton<GameStartManager>.Instance.ResetGame();
        GamePlay.Instance.touchManager.gameObject.SetActive(true);
        try {
            Singleton<AdmobManager>.Instance.ShowInterstitial();
        } catch(System.Exception e) {
            Debug.Log("Exception = " + e.ToString());
        }
    }

    public void Click_Resume() {
        Singleton<GameSoundManager>.Instance.PlayClick();
        Singleton<GameTimelineManager>.Instance.SetState(GameTimelineManager.State.GamePlay);

        Singleton<GameStartManager>.Instance.main.SetActive(false);
        Main.Instance.game_Pause.gameObject.SetActive(false);
        Singleton<GameStartManager>.Instance.gamePlay_UI.SetActive(true);
        this.gameObject.SetActive(false);

        GamePlay.Instance.touchManager.gameObject.SetActive(true);
    }
}
