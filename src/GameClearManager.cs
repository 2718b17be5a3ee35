/*
 * Ends a run. GameOver switches the timeline state, logs an analytics event, copies the line
 * count, score and ball count onto the result panel, and shows the result panels. A boolean latch
 * lets it run once until Reset clears it. CheckGameOverLine reports whether any active block sits
 * below the game-over line.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GameClearManager : MonoBehaviour
{
    #region Public Variable
    public GameObject main;
    public GameObject main_Panel;
    public Result_Panel result_Panel;
    /// <summary>
    /// Set by GameOver and cleared only by Reset, so repeated calls, such as repeated C presses,
    /// are ignored.
    /// </summary>
    public bool onlyOneGameOver;
    #endregion
    #region System Method

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.C))
        {
            GameOver();
        }

    }
    #endregion
    #region Custom Method

    public bool CheckGameOverLine()
    {
        bool gameOver = false;
        for (int i = 0; i < GamePlay.Instance.blockPositionSetter.BlockMovePos.childCount; i++)
        {
            if (GamePlay.Instance.blockPositionSetter.BlockMovePos.GetChild(i).gameObject.activeSelf)
            {
                // Stops at the first active child below the line. Inactive children are skipped,
                // so an empty container returns false.
                if (GamePlay.Instance.blockPositionSetter.BlockMovePos.GetChild(i).position.y < GamePlay.Instance.blockPositionSetter.GameOverLine.position.y)
                {
                    gameOver = true;
                    break;
                }
            }
        }
        print("CheckGameOverLine () / "+gameOver);
        return gameOver;
    }
    public void Reset()
    {
        onlyOneGameOver = false;     
    }
    public void GameOver()
    {
        if (onlyOneGameOver==false)
        {
            onlyOneGameOver = true;
            Singleton<GameTimelineManager>.Instance.SetState(GameTimelineManager.State.GameClear_GameOver);
            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent("GameOver");
            // Totals are stored on the result panel before it is shown.
            Main.Instance.result_Panel.SaveMakeLine = GamePlay.Instance.gamePlayManager.CurrentMakeLine;
            Main.Instance.result_Panel.SaveScore = Singleton<GameScoreManager>.Instance.currentScore;
            Main.Instance.result_Panel.SaveBallCount = GamePlay.Instance.gamePlayManager.BallStartPos.childCount;
            Main.Instance.result_Comment_1_Panel.Show();
            result_Panel.Show();
        }
    }
    #endregion
    #region Private or Protected Method
    #endregion
}
