/*
 * Pause panel. Show freezes game time and opens the panel only while the game waits for a shot.
 * Every button sets the time scale back to 1 before it restarts, goes to the main menu or closes
 * the panel.
 */
using cTween;
using UnityEngine;
using UnityEngine.UI;

public class GamePauseUI : MonoBehaviour
{
    public void Show()
    {
        if (Singleton<GameTimelineManager>.Instance.rxPropertyGamePlayState.Value == GameTimelineManager.GamePlayState.ReadyShoot)
        {
            Time.timeScale = 0;
            gameObject.SetActive(true);
        }
    }

    
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Click_Restart()
    {
        Time.timeScale = 1;        
        GamePlay.Instance.gameLocalDataManager.ResetGameDatas();
        Singleton<GameStartManager>.Instance.ResetGame();
        Singleton<GameStartManager>.Instance.GameStart();

        try
        {
            // A failure here is only logged, so the restart above still stands.
            Singleton<AdmobManager>.Instance.ShowInterstitial();
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception = " + e.ToString());
        }
        
    }
    public void Click_MainMenu()
    {
        Time.timeScale = 1;
        Main.Instance.result_Panel.Click_Main();
    }
    public void Click_Continue()
    {
        Time.timeScale = 1;
        Hide();
    }
}
