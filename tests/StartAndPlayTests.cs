using System.Linq;
using MiniGame;
using UnityEngine;
using UnityStub;
using Xunit;

public class StartAndPlayTests : GameTest
{
    // Title leads to GameStart, then Main; the menu shows the saved gold and best score,
    // and the version check has been answered.
    [Fact]
    public void StartUpShowsTheMenuWithSavedGoldAndBest()
    {
        Assert.Equal("Main", Engine.ActiveScene);
        Assert.Contains(Local.GetItemList(), i => i.ItemID == 100);
        Assert.Equal(100, Local.SelectCharacterItem());
        Local.SetCoin(250);
        Local.SetBestScore(42);

        Restart();

        Assert.True(Main.Main_Panel.gameObject.activeInHierarchy);
        Assert.Equal("250", Main.text_Gold.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("BEST 42", Main.text_Best.bestText.text);
        Assert.True(Main.button_Shop.NotiIcon.activeSelf);
        Assert.False(MGSceneManager.Instance.LoadingView.activeSelf);
        Assert.False(ES2.Exists("NetworkData_39.es?tag=Request"));
    }

    // A round starts with one ball and one line; a shot at a block lowers it, the ball
    // comes back and the rows move down with a new line.
    [Fact]
    public void AShotHitsABlockAndTheRowsMoveDown()
    {
        StartRound();
        Assert.True(Play.tutorialManager.GameTutorial_in_1.activeSelf);
        Assert.Equal(1, Manager.BallStartPos.childCount);
        var line = Player.Board();
        Assert.All(line, b => Assert.Equal(1, b.row));
        var target = line.First(b => b.box.CurrentType == Box.Type.Block).box;
        int before = line.Sum(b => b.box.Count);

        Shoot(target.transform.position - Manager.BallStartPos.position);

        Assert.True(Player.Board().Where(b => b.row == 2).Sum(b => b.box.Count) < before);
        Assert.Equal(1, Manager.BallStartPos.childCount);
        Assert.Equal(0, Manager.BallMovingPos.childCount);
        Assert.Contains(Player.Board(), b => b.row == 1);
        Assert.Contains(Player.Board(), b => b.row == 2);
        Assert.Equal(3, Manager.CurrentMakeLine);
        Assert.NotEqual("", Singleton<GameScoreManager>.Instance.Var_MinSpin.text);
    }

    // A ball added while others still wait to launch is not launched again, and the turn
    // ends even when every ball is back before the last wait is over.
    [Fact]
    public void ABallAddedDuringTheLaunchesAndAnEarlyReturnEndTheTurnOnce()
    {
        StartRound();
        Manager.MakeBall();
        Manager.shootingDelayTime = 8;
        Manager.MakeBox_AddBall(2, -5);
        var box = Player.Board().Single(b => b.row == 5).box;

        Assert.Equal("ok", Player.Drag(0, 0, -(box.transform.position.x - Manager.BallStartPos.position.x), -(box.transform.position.y - Manager.BallStartPos.position.y)));
        Player.Wait(17);

        Assert.Equal(GameTimelineManager.GamePlayState.ReadyShoot, State);
        Assert.Equal(3, Manager.BallStartPos.childCount);
        Assert.Equal(0, Manager.BallMovingPos.childCount);
    }

    // Rows reach the game-over line; the result panel shows the round and its honey flies
    // into the jar; Click_Main returns to the menu, and Click_Main_ResetGameSaveData drops the round.
    [Fact]
    public void RowsReachingTheLineEndTheRoundAndTheResultLeadsBack()
    {
        StartRound();
        Singleton<GameScoreManager>.Instance.currentScore = 50;
        for (int turn = 0; turn < 20 && !Main.result_Panel.gameObject.activeSelf; turn++) Shoot(new Vector2(0.05f, 1));
        Assert.True(Main.result_Panel.gameObject.activeSelf);
        Assert.False(Singleton<GameStartManager>.Instance.gamePlay_UI.activeSelf);
        Assert.Contains(Player.Board(), b => b.box.CurrentType == Box.Type.Block && b.box.transform.position.y < -4.2f + Scenes.Cell);
        Assert.Equal(Singleton<GameScoreManager>.Instance.currentScore.ToString(), Main.result_Panel.text_Score.text);
        Assert.Equal("BEST " + Local.GetBestScore(), Main.result_Panel.text_Best.text);

        Player.Wait(4);
        Assert.True(Main.result_Panel.Button_Main_Center.activeSelf);
        Assert.Equal("0", Main.result_Panel.text_Honey.text);

        Click("Result_Panel.Click_Main");
        Assert.True(Main.Main_Panel.gameObject.activeInHierarchy);
        Assert.False(Main.result_Panel.gameObject.activeSelf);
        Assert.Equal("BEST " + Local.GetBestScore(), Main.text_Best.bestText.text);
        Assert.NotEqual("NoData", Play.gameLocalDataManager.GetData("GameSaveData"));

        Play.gameLocalDataManager.SaveGameDatas();
        Main.result_Panel.gameObject.SetActive(true);
        Click("Result_Panel.Click_Main_ResetGameSaveData");
        Assert.Equal("NoData", Play.gameLocalDataManager.GetData("GameSaveData"));
    }
}
