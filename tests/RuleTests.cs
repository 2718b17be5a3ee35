/*
 * Checks single game rules directly on managers and components rather than through whole rounds.
 * The rules cover how new block lines pick balance rows and what each box type does when hit,
 * along with its colour by count. They also cover saved-round and honey-jar bookkeeping, ad tick
 * limits, the free-gold timer and nickname checks. The rest are daily flags, best score, tutorial
 * reset, the rank panel and version answers. Most tests start a round, set fields or stored values
 * by hand to reach a case, then call one method and assert on its result or the UI it changed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Builds a balance row for one score threshold in which only the named kind has chance 1 and
    /// the others 0, each with a 6 to 7 range, so the type of every non-AddBall box in a line is
    /// known in advance.
    /// </summary>
    static GameBalanceData_BoxBalance_Item Row(int scoreCount, string kind) => new GameBalanceData_BoxBalance_Item
    {
        scoreCount = scoreCount,
        goldChance = kind == "gold" ? 1 : 0, goldMin = 6, goldMax = 7,
        honeyChance = kind == "honey" ? 1 : 0, honeyMin = 6, honeyMax = 7,
        blankChance = kind == "blank" ? 1 : 0, blankMin = 6, blankMax = 7,
    };

    /// <summary>
    /// The cells of row 1 ordered by column, which is where the freshly made line appears.
    /// </summary>
    static Box.Type[] NewLine() =>
        Player.Board().Where(b => b.row == 1).OrderBy(b => b.column).Select(b => b.box.CurrentType).ToArray();

    [Fact]
    public void MakeBlockLineTakesTheFirstBalanceRowAtOrAboveTheLineAndOneAddBallFromLineTwo()
    {
        StartRound();
        // The first line of a round has no AddBall box; from line two on, each line has exactly
        // one.
        Assert.DoesNotContain(Box.Type.AddBall, NewLine());
        Play.gameBalanceManager.boxBalance = new GameBalanceData_BoxBalance { BoxBalance = new[] { Row(10, "gold"), Row(30, "honey"), Row(100, "blank") } };
        foreach (var (line, kind) in new[] { (10, Box.Type.Gold), (12, Box.Type.Honey), (150, Box.Type.None) })
        {
            Manager.CurrentMakeLine = line;
            Manager.MakeBlockLine();
            // MakeBlockLine needs the timeline to come back to ReadyShoot before the new row is
            // read.
            WaitUntil(() => State == GameTimelineManager.GamePlayState.ReadyShoot);
            var types = NewLine();
            Assert.Equal(1, types.Count(t => t == Box.Type.AddBall));
            Assert.All(types.Where(t => t != Box.Type.AddBall), t => Assert.Equal(kind, t));
            // Gold and honey lines hold six cells in all, one of them AddBall.
            Assert.Equal(kind == Box.Type.None ? 1 : 6, types.Length);
        }
    }

    [Fact]
    public void BoxCheckByTypeAndColourByCount()
    {
        StartRound();
        var score = Singleton<GameScoreManager>.Instance;
        Manager.MakeBox_Block(3, 0, 3);
        var block = Manager.boxList.Last();
        // A block loses one from its count on each Check, here 3 to 2, and the label follows; at
        // count 1 the Check hides it.
        block.Check();
        Assert.Equal(2, block.Count);
        Assert.Equal("2", block.CountText.text);
        block.Count = 1;
        block.Check();
        Assert.False(block.gameObject.activeSelf);

        Manager.MakeBox_Gold(1, 3);
        var gold = Manager.boxList.Last();
        gold.Check();
        // The second Check on a gold box pays nothing more, so current gold stays 1; saving local
        // data moves it into the stored coins.
        gold.Check();
        Assert.Equal(1, (int)score.currentGold);
        Play.gameLocalDataManager.SaveLocalData();
        Assert.Equal(1, Local.GetCoin());

        Manager.MakeBox_Honey(2, 3);
        Manager.boxList.Last().Check();
        Assert.Equal("1", score.Var_Honey.text);

        int balls = Manager.playBallList.Count;
        Manager.MakeBox_AddBall(3, 3);
        Manager.boxList.Last().Check();
        // An AddBall box adds one ball to the play list and places one under BallMovingPos.
        Assert.Equal(balls + 1, Manager.playBallList.Count);
        Assert.Equal(1, Manager.BallMovingPos.childCount);

        Manager.MakeBox_Block(1, 4, 3);
        var box = Manager.boxList.Last();
        // A block's colour comes from its count: a fresh block gets the first fixed colour, a
        // count of 15 gets the halfway blend of two colours, and 161 gets another fixed colour;
        // all keep alpha 64.
        Assert.Equal((Color)new Color32(245, 181, 46, 64), box.boxImage.color);
        box.Count = 15;
        box.SetColor();
        Assert.Equal(Color.Lerp(new Color32(129, 197, 64, 64), new Color32(234, 34, 94, 64), 0.5f), box.boxImage.color);
        box.Count = 161;
        box.SetColor();
        Assert.Equal((Color)new Color32(0, 163, 150, 64), box.boxImage.color);
    }

    [Fact]
    public void NoSavedRoundReadsAsNoData()
    {
        // With nothing saved, GetData returns the text NoData rather than null, and LoadGameDatas
        // reports false.
        Assert.Equal("NoData", Play.gameLocalDataManager.GetData("GameSaveData"));
        Assert.False(Play.gameLocalDataManager.LoadGameDatas());
        StartRound();
        Assert.NotEqual("NoData", Play.gameLocalDataManager.GetData("GameSaveData"));
        // ResetGameDatas removes the save that StartRound wrote, so loading fails again.
        Play.gameLocalDataManager.ResetGameDatas();
        Assert.False(Play.gameLocalDataManager.LoadGameDatas());
    }

    [Fact]
    public void FullHoneyJarsArePaidAndTheRestKept()
    {
        Local.SetHoney(7);
        StartRound();
        // Stored honey 7 plus 8 earned gives 15; after game over one full jar of 10 is paid and 5
        // kept.
        Singleton<GameScoreManager>.Instance.currentHoney = 8;
        int coins = Local.GetCoin();
        Player.Key(KeyCode.C);
        Assert.Equal(5, Local.GetHoney());
        // The panel first shows the old stored count and after the four-second animation the new
        // one, with the bar at 5 of 10, 0.5.
        Assert.Equal("7", Main.result_Panel.boxHoneyCount.text);
        Player.Wait(4);
        Assert.Equal("5", Main.result_Panel.boxHoneyCount.text);
        Assert.Equal(0.5f, Main.result_Panel.HoneyBoxProgressBar.value);
        Assert.True(Main.main_RewardGold.gameObject.activeSelf);
        // The jar pays 1 to 3 gold, and the reward text must match exactly what was added to the
        // coins.
        Assert.Contains(Main.main_RewardGold.Text_RewardGold.text, new[] { "<b>1</b>", "<b>2</b>", "<b>3</b>" });
        Assert.Equal("<b>" + (Local.GetCoin() - coins) + "</b>", Main.main_RewardGold.Text_RewardGold.text);
    }

    [Fact]
    public void AdTicksComeInBurstsWithADelayBetween()
    {
        var ticks = Main.adsTickManager;
        // Four shows are allowed in a burst; after four ticks the one-tick counter is 0 and
        // IsShowAds refuses.
        for (int i = 0; i < 4; i++)
        {
            Assert.True(ticks.IsShowAds());
            ticks.AddTick();
        }
        Assert.Equal("0", ticks.GetData("CurrentOneTickCount"));
        Assert.Equal("3", ticks.GetData("CurrentDayTickCount"));
        Assert.False(ticks.IsShowAds());

        // Moving the delay stamp a minute into the past ends the wait; the next tick starts a new
        // burst, leaving 3 in it and lowering the day count from 3 to 2.
        ticks.SetData("AddTick_Delay", DateTime.UtcNow.AddMinutes(-1).Ticks.ToString());
        Assert.True(ticks.IsShowAds());
        ticks.AddTick();
        Assert.Equal("3", ticks.GetData("CurrentOneTickCount"));
        Assert.Equal("2", ticks.GetData("CurrentDayTickCount"));
        // SetData with no arguments keeps the stored counts as they were.
        ticks.SetData();
        Assert.Equal("3", ticks.GetData("CurrentOneTickCount"));

        ticks.SetData("CurrentOneTickCount", "0");
        ticks.SetData("CurrentDayTickCount", "0");
        // With both counters at 0 no video can be shown, and the free-gold panel shows its sellout
        // button instead.
        Assert.False(ticks.IsShowAds());
        Click("Button_FreeGold.Click_Button");
        Assert.True(Main.main_FreeGold.Button_Video_Sellout.activeSelf);
    }

    [Fact]
    public void FreeGoldTimeFormatAndCoolDown()
    {
        var gold = Main.main_FreeGold;
        // LongToTime reads .NET ticks of 100 ns, so 36,610,000,000 ticks are 3,661 seconds: one
        // hour, one minute and one second. Hours are not wrapped at 24, so 100 hours print as 100.
        Assert.Equal("01:01:01", gold.LongToTime(36_610_000_000));
        Assert.Equal("100:00:00", gold.LongToTime(3_600_000_000_000));
        Assert.Equal("00:00:00", gold.LongToTime(0));

        Local.SetFreeCoinTime(DateTime.UtcNow.AddMinutes(-1).Ticks);
        Click("Button_FreeGold.Click_Button");
        Assert.True(gold.Button_Free.activeSelf);
        // A free-coin time two hours ahead hides the free button, and the countdown starts just
        // under two hours.
        Local.SetFreeCoinTime(DateTime.UtcNow.AddHours(2).Ticks);
        gold.CheckFreeCoinTime();
        Assert.False(gold.Button_Free.activeSelf);
        Assert.StartsWith("01:59:", gold.Button_Free_CoolTime_Text_CoolTime.text);
    }

    [Fact]
    public void NicknameChecksDecideWhatIsSent()
    {
        var network = Singleton<NetworkManager>.Instance;
        Server.Up = false;
        Singleton<InstantDeviceID>.Instance.SetNickName("Same");

        // A name with an underscore, the current name and an empty name are each refused before
        // anything is sent. No network error appears even with the server down, and the field goes
        // back to the current name.
        foreach (var name in new[] { "ab_cd", "Same", "" })
        {
            Player.Type("InputField_NickName", name);
            Click("InputField_SetNickName.EndEdit");
            Player.Wait(0.5f);
            Assert.False(network.NetworkLost.activeSelf);
            Assert.Equal("Same", GameObject.Find("InputField_NickName").GetComponent<UnityEngine.UI.InputField>().text);
        }

        Main.result_SetNickName_Panel.Show();
        Main.result_SetNickName_Panel.inputField_SetNickName.text = "abcdefghijk12";
        Click("Result_SetNickName_Panel.Click_OK");
        // The result panel cuts the 13-character name to its first 9 before sending, and with the
        // server down the send ends in NetworkLost.
        Assert.Equal("abcdefghi", Main.result_SetNickName_Panel.inputField_SetNickName.text);
        WaitUntil(() => network.NetworkLost.activeSelf, 15);
    }

    [Fact]
    public void DailyChecksAndBestScore()
    {
        var balance = Singleton<BalanceDataManager>.Instance;
        // CheckDaily is true the first time a key is checked and false after, separately for each
        // key.
        Assert.True(balance.CheckDaily("Test"));
        Assert.False(balance.CheckDaily("Test"));
        Assert.True(balance.CheckDaily("Other"));
        Assert.Null(balance.GetData("NoSuchKey"));

        Local.SetBestScore(10);
        // SetBestScore only keeps a higher score.
        Local.SetBestScore(5);
        Assert.Equal(10, Local.GetBestScore());
        Local.SetBestScore(12);
        Assert.Equal(12, Local.GetBestScore());
    }

    [Fact]
    public void TutorialStartsOverUnlessItWasSeenThrough()
    {
        var tutorial = Play.tutorialManager;
        PlayerPrefs.SetInt("IsTutorial", 1);
        // A tutorial left partway, value 1, is reset to 0 and starts from the first screen again;
        // one seen through, value 2, survives Reset and shows no screen.
        tutorial.Reset();
        Assert.Equal(0, PlayerPrefs.GetInt("IsTutorial"));
        tutorial.CheckTutorial();
        Assert.True(tutorial.GameTutorial_in_1.activeSelf);

        PlayerPrefs.SetInt("IsTutorial", 2);
        tutorial.Reset();
        tutorial.CheckTutorial();
        Assert.False(tutorial.GameTutorial_in_1.activeSelf || tutorial.GameTutorial_in_2.activeSelf);
    }

    [Fact]
    public void RankPanelWithoutACachedAnswerShowsNoList()
    {
        Click("Button_Rank.Click_Button");
        Assert.True(Main.main_Rank_Panel.gameObject.activeSelf);
        // With no cached rank answer the panel opens but keeps both lists hidden.
        Assert.False(Main.main_Rank_Panel.ScrollView_Rank.gameObject.activeSelf);
        Click("Main_Rank_Panel.Click_Frame");
        Assert.True(Main.main_Rank_Panel.HallofFrame.activeSelf);
        Assert.False(Main.main_Rank_Panel.ScrollView_Fame.gameObject.activeSelf);
    }

    [Fact]
    public void VersionAnswersWithoutAKnownUpdateTypeOpenNothing()
    {
        var checker = Singleton<MiniGame.GameVersionChecker>.Instance;
        // An unknown update type, an answer without IsUpdate and a failed call all leave the check
        // closed; only IsUpdate with type 2 opens the update panel.
        checker.Protocol_VersionCheck_Complete(DefineType.ResponseCode.Success, "{\"IsUpdate\":true,\"UpdateType\":3,\"AppVersion\":120}");
        checker.Protocol_VersionCheck_Complete(DefineType.ResponseCode.Success, "{\"IsUpdate\":false,\"UpdateType\":2,\"AppVersion\":120}");
        checker.Protocol_VersionCheck_Complete(DefineType.ResponseCode.Fail, null);
        Assert.False(checker.VersionCheck.activeSelf);
        checker.Protocol_VersionCheck_Complete(DefineType.ResponseCode.Success, "{\"IsUpdate\":true,\"UpdateType\":2,\"AppVersion\":120}");
        Assert.True(checker.Main_NewUpdate_Panel.activeSelf);
    }
}
