/*
 * Drives whole rounds through the GameTest helpers and checks what a player sees: a turn saved and
 * resumed after going home, a video retry after game over, the two pause paths, the speed-up
 * button and the first-game tutorial screens. Each test starts from StartRound and then acts
 * through named clicks, drags, key presses and waits. It asserts on panel visibility,
 * Time.timeScale and the timeline State. The order of steps matters, because most assertions read
 * what the previous click left on screen.
 */
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

public class RoundTests : GameTest
{
    // The turn is saved; going home and starting again restores blocks, balls, score and honey.
    [Fact]
    public void ARoundIsSavedAndResumed()
    {
        StartRound();
        Shoot(new Vector2(0.3f, 1));
        Singleton<GameScoreManager>.Instance.currentScore = 7;
        Singleton<GameScoreManager>.Instance.currentHoney = 2;
        Shoot(new Vector2(-0.3f, 1));
        // Board cells become (column, row, type, count) tuples sorted in order, so the comparison
        // after resuming ignores the order in which boxes were rebuilt.
        var board = Player.Board().Select(b => (b.column, b.row, b.box.CurrentType, b.box.Count)).OrderBy(b => b).ToList();
        int balls = Manager.BallStartPos.childCount;
        float ballX = Manager.BallStartPos.position.x;
        // Score and honey are kept as strings because after resuming they are compared with the
        // on-screen labels rather than the fields.
        string score = Singleton<GameScoreManager>.Instance.currentScore.ToString(), honey = Singleton<GameScoreManager>.Instance.currentHoney.ToString();
        // The second shot can add to the score set above, hence at least 7 rather than exactly 7.
        Assert.True(int.Parse(score) >= 7);

        Click("ButtonPause.ClickButton");
        Assert.True(Main.game_Pause.gameObject.activeSelf);
        Click("Game_Pause.Click_Home");
        // An empty board after going home shows the round is gone from the scene, so everything
        // checked below has to come back from the save.
        Assert.Empty(Player.Board());
        Click("Button_Start_Online.Click_Button");

        Assert.Equal(board, Player.Board().Select(b => (b.column, b.row, b.box.CurrentType, b.box.Count)).OrderBy(b => b).ToList());
        Assert.Equal(balls, Manager.BallStartPos.childCount);
        // The third argument compares to 3 decimal places, since a float position need not match
        // exactly.
        Assert.Equal(ballX, Manager.BallStartPos.position.x, 3);
        Assert.Equal(score, Singleton<GameScoreManager>.Instance.Var_Score.text);
        Assert.Equal(honey, Singleton<GameScoreManager>.Instance.Var_Honey.text);
        Assert.Equal(GameTimelineManager.GamePlayState.ReadyShoot, State);
    }

    // After a game over, a watched video restarts from the saved line, once per cycle.
    [Fact]
    public void RetryThroughARewardedVideoOncePerCycle()
    {
        StartRound();
        Shoot(new Vector2(0.2f, 1));
        // Pressing C and waiting four seconds is expected to end the game and bring up the result
        // panel with Retry.
        Player.Key(KeyCode.C);
        Player.Wait(4);
        Assert.True(Main.result_Panel.Button_Retry.activeSelf);
        int line = Main.result_Panel.SaveMakeLine;

        Click("Result_Panel.Click_Retry");

        Assert.False(Main.result_Panel.gameObject.activeSelf);
        Assert.True(Singleton<GameStartManager>.Instance.gamePlay_UI.activeSelf);
        Assert.Equal(line, Manager.CurrentMakeLine);
        // Retry restarts from the saved line with a score two below it; a saved line of 9 would
        // give a score and label of 7.
        Assert.Equal(line - 2, (int)Singleton<GameScoreManager>.Instance.currentScore);
        Assert.Equal((line - 2).ToString(), Singleton<GameScoreManager>.Instance.Var_Score.text);
        // The retry counts as a watched video: IsRetry reads 3 and the one-tick ad counter is left
        // at "3".
        Assert.Equal(3, (int)Main.result_Panel.IsRetry);
        Assert.Equal("3", Main.adsTickManager.GetData("CurrentOneTickCount"));

        WaitUntil(() => State == GameTimelineManager.GamePlayState.ReadyShoot);
        Player.Key(KeyCode.C);
        Player.Wait(4);
        // A second game over in the same cycle shows the result panel without Retry.
        Assert.True(Main.result_Panel.gameObject.activeSelf);
        Assert.False(Main.result_Panel.Button_Retry.activeSelf);
    }

    // The pause panel opens only while aiming and stops time; Game_Pause leaves the round
    // behind the menu and Resume brings it back with touch on.
    [Fact]
    public void PauseWhileAimingAndResume()
    {
        StartRound();
        // The drag is accepted and shoots, so the pause button below is pressed mid-turn and must
        // not open the panel.
        Assert.Equal("ok", Player.Drag(0, 0, 0, -1));
        Click("Button_GamePause.ClickButton");
        Assert.False(Play.gamePauseUI.gameObject.activeSelf);
        WaitUntil(() => State == GameTimelineManager.GamePlayState.ReadyShoot);

        Click("Button_GamePause.ClickButton");
        Assert.True(Play.gamePauseUI.gameObject.activeSelf);
        // Pausing while aiming stops time completely; Continue must set it back to 1.
        Assert.Equal(0, Time.timeScale);
        Click("GamePauseUI.Click_Continue");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.gamePauseUI.gameObject.activeSelf);

        Click("ButtonPause.ClickButton");
        // The menu pause turns touch off, so drags are refused with the given message until
        // Resume.
        Assert.False(Play.touchManager.gameObject.activeSelf);
        Assert.Equal("refused: the play area is not shown", Player.Drag(0, 0, 0, -1));
        Click("Game_Pause.Click_Resume");
        Assert.True(Play.touchManager.gameObject.activeSelf);
        Assert.False(Main.gameObject.activeSelf);
        Assert.Equal(GameTimelineManager.State.GamePlay, GameTimelineManager.Instance.rxPropertyState.Value);

        Click("ButtonPause.ClickButton");
        Click("Game_Pause.Click_Home");
        // A fresh round after going home must accept drags again, showing touch is not left off.
        StartRound();
        Assert.Equal("ok", Player.Drag(0, 0, 0, -1));
    }

    // The speed-up button appears once the wait time has passed in a turn, and the time
    // scale goes back to 1 with the next line.
    [Fact]
    public void SpeedUpDuringALongTurn()
    {
        StartRound();
        // A nearly flat shot to the left keeps the balls bouncing, so after 5.2 seconds the turn
        // is still running.
        Assert.Equal("ok", Player.Drag(0, 0, -1, -0.12f));
        Player.Wait(5.2f);
        Assert.NotEqual(GameTimelineManager.GamePlayState.ReadyShoot, State);
        Assert.True(Play.button_SpeedUp.Button.activeSelf);

        Click("Button_SpeedUp.ClickButton");
        // Speed-up triples the time scale and hides its button; the next ReadyShoot sets it back
        // to 1.
        Assert.Equal(3, Time.timeScale);
        Assert.False(Play.button_SpeedUp.Button.activeSelf);
        WaitUntil(() => State == GameTimelineManager.GamePlayState.ReadyShoot);
        Assert.Equal(1, Time.timeScale);
    }

    // The first shot of the first game shows the second tutorial screen, the next one clears it.
    [Fact]
    public void TutorialScreensOnTheFirstTwoShots()
    {
        StartRound();
        Assert.True(Play.tutorialManager.GameTutorial_in_1.activeSelf);
        Click("ButtonPause.ClickButton");
        Click("Game_Pause.Click_Home");
        // activeInHierarchy also counts parent objects, so this checks the screen is not visible
        // at all, whichever object was hidden.
        Assert.False(Play.tutorialManager.GameTutorial_in_1.activeInHierarchy);
        StartRound();
        // The tutorial is not finished yet, so a new round shows the first screen again.
        Assert.True(Play.tutorialManager.GameTutorial_in_1.activeInHierarchy);
        Shoot(new Vector2(0.1f, 1));
        Assert.False(Play.tutorialManager.GameTutorial_in_1.activeSelf);
        Assert.True(Play.tutorialManager.GameTutorial_in_2.activeSelf);
        Shoot(new Vector2(0.1f, 1));
        Assert.False(Play.tutorialManager.GameTutorial_in_2.activeSelf);
        // After both shots the tutorial is stored as seen through, value 2.
        Assert.Equal(2, PlayerPrefs.GetInt("IsTutorial"));
    }
}
