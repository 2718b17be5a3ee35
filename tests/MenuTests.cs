/*
 * Tests of the main-menu panels and services. Each test sets coins or stored values through Local,
 * fires UI handlers by "Type.Method" name with Click, and presses keys with Player.Key. It then
 * checks panel text, stored preferences, and the stubs' Application.lastURL and quitRequested.
 * Some flows first need a running round from StartRound. The RankCells extension at the end reads
 * the rank list's visible rows.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;
using Xunit;

public class MenuTests : GameTest
{
    // The shop lists one item per image, buys with coins at its itemBuy price and wears it;
    // with too few coins nothing changes.
    [Fact]
    public void ShopBuysAndWearsABall()
    {
        // Coin trace: the player starts with 150, and item 1 costs 100, leaving 50. Item 2 costs
        // more than 50, so the coins, the item list and the gold label all stay at 50.
        Local.SetCoin(150);
        Click("Button_Shop.Click_Button");
        Assert.Equal(5, Main.main_Shop_Panel.shopItems.Count);
        Assert.Equal("100", Main.main_Shop_Panel.shopItems[1].TextGold.text);

        Click("ShopItem[1].ClickItem");
        Assert.Equal(50, Local.GetCoin());
        // Buying also wears the ball at once: the selected item becomes 101.
        Assert.Equal(101, Local.SelectCharacterItem());
        Assert.True(Main.main_Shop_Panel.shopItems[1].Select.activeSelf);
        Assert.False(Main.main_Shop_Panel.shopItems[1].Disabled.activeSelf);

        Click("ShopItem[2].ClickItem");
        Assert.Equal(50, Local.GetCoin());
        Assert.DoesNotContain(Local.GetItemList(), i => i.ItemID == 102);
        Assert.Equal("50", Main.main_Shop_Panel.text_Gold.text);

        Click("Main_Shop_Panel.Hide");
        Click("Button_Shop.Click_Button");
        // The shop is reopened to show the list is rebuilt or reused rather than appended, keeping
        // exactly five active entries.
        Assert.Equal(5, Main.main_Shop_Panel.ScrollContent.Cast<Transform>().Count(t => t.gameObject.activeSelf));
    }

    // The character panel shows a character's stats, buys it and wears it; the item slots
    // buy and wear their character or flag.
    [Fact]
    public void CharactersAndItemSlots()
    {
        Local.SetCoin(550);
        Click("Main_Character_Panel.Show");
        Assert.Equal("10", Main.main_Character_Panel.Var_Attack.text);
        Assert.Equal("The first ball: free and always owned.", Main.main_Character_Panel.Text_Comment.text);
        Click("CharacterItem[1].OnClick");
        // Selecting a character sends its FSM the "in" event. The panel then shows that
        // character's price and comment.
        Assert.Equal("in", Main.main_Character_Panel.ScrollContent.GetChild(1).GetComponent<CharacterItem>().characterFsm.lastEvent);
        Assert.Equal("300", Main.main_Character_Panel.Var_Gold.text);
        Assert.Equal("A quicker spinner with a longer dash.", Main.main_Character_Panel.Text_Comment.text);
        Click("Main_Character_Panel.Buy");
        // Coin trace: 550 - 300 = 250 for the character. Then 250 - 50 = 200 for the flag, and 200
        // - 100 = 100 for the dove, whose label reads "100 X".
        Assert.Equal(250, Local.GetCoin());
        Assert.Equal(10100, Local.SelectCharacterItem());
        Assert.True(Main.main_Character_Panel.UpgradeButton.activeSelf);
        Click("Main_Character_Panel.Hide");

        Click("Button_Shop.Click_Button");
        Assert.Equal("100 X", GameObject.Find("Item_Dove_101").GetComponent<Item_Dove>().Text_ItemBuyDiamond.text);
        Click("Item_Symbol.ClickItem");
        Assert.Equal(200, Local.GetCoin());
        // Item_Symbol selects flag 1, and Item_Dove switches the worn character to 101.
        Assert.Equal(1, Local.SelectFlagItem());
        Click("Item_Dove.ClickItem");
        Assert.Equal(101, Local.SelectCharacterItem());
        Assert.Equal(100, Local.GetCoin());
    }

    // Free gold pays and starts its cool-down; video gold pays after a watched video.
    [Fact]
    public void FreeGoldAndVideoGold()
    {
        Click("Button_FreeGold.Click_Button");
        Assert.True(Main.main_FreeGold.Button_Free.activeSelf);
        Assert.Equal("30", Main.main_FreeGold.Button_Free_Text_Gold.text);
        Click("Main_FreeGold.Click_Button_Free");
        // The coin count goes from 0 to 30. Right after the claim the cool-down label reads
        // 00:09:59, and the reward panel shows the bold amount.
        Assert.Equal(30, Local.GetCoin());
        Assert.True(Main.main_FreeGold.Button_Free_CoolTime.activeSelf);
        Assert.Equal("00:09:59", Main.main_FreeGold.Button_Free_CoolTime_Text_CoolTime.text);
        Assert.Equal("<b>30</b>", Main.main_RewardGold.Text_RewardGold.text);

        Click("Main_FreeGold.Click_Button_Video");
        // The watched video adds 50, taking the coins from 30 to 80.
        Assert.Equal(80, Local.GetCoin());
        Assert.Equal("<b>50</b>", Main.main_RewardGold.Text_RewardGold.text);
        Assert.Equal("3", Main.adsTickManager.GetData("CurrentOneTickCount"));
    }

    // Once the balance turns ads on, AdsMediation requests the AdMob banner and
    // interstitial; the Android bridge and the debug options reach their managers.
    [Fact]
    public void AdsAreRequestedAndShown()
    {
        // Ten seconds let the balance data switch ads on and the banner and interstitial finish
        // loading.
        Player.Wait(10);
        var admob = Singleton<AdmobManager>.Instance;
        Assert.NotNull(admob.bannerView);
        Assert.True(admob.interstitial.IsLoaded());
        Assert.True(admob.IsAvailable_Interstitial);
        // The offerwall user id is "Guest_", the device id and "_39" joined together.
        Assert.Equal("Guest_" + Singleton<InstantDeviceID>.Instance.GetDeviceID() + "_39", admob.GetOfferwallUserID());

        // The first call alone shows nothing, and four calls in all yield exactly one show. After
        // the show, the AdMob interstitial is no longer marked as requested.
        admob.ShowInterstitial();
        Assert.Equal(0, admob.interstitial.ShownCount);
        for (int i = 0; i < 3; i++) admob.ShowInterstitial();
        Assert.Equal(1, admob.interstitial.ShownCount);
        Assert.False(Singleton<AdsMediation>.Instance.IsRequestInterstitial_Admob);

        SROptions.Current.XiaomiInit();
        SROptions.Current.InitUnityAds();
        Assert.True(Singleton<UnityAdsManager>.Instance.IsAvailable());
    }

    // The rank panel shows the cached answer; SetMyRank changes the player's row.
    [Fact]
    public void RankingFromTheCachedAnswer()
    {
        Local.SetData("RankJSON", "{\"MyRank\":null,\"TopRankList\":[{\"Rank\":1,\"BestScore\":90,\"NickName\":\"Ann\"},{\"Rank\":2,\"BestScore\":70,\"NickName\":\"Bo\"}]}");
        Click("Button_Rank.Click_Button");
        var cells = Main.main_Rank_Panel.ScrollView_Rank.GetComponentsInChildren();
        Assert.Equal(new[] { "Ann", "Bo" }, cells.Select(c => c.Text_nickName.text));
        // The cached answer has a null MyRank, so the no-rank text is shown alongside the two top
        // rows.
        Assert.True(Main.main_Rank_Panel.textNorank.gameObject.activeSelf);

        Singleton<RankingManager>.Instance.SetMyRank(5, 40, "Me");
        Click("Main_Rank_Panel.Click_Frame");
        Click("Main_Rank_Panel.Click_Rank");
        // After SetMyRank and reopening, the player's own rank and score fill in. The list still
        // holds two rows, so it is not duplicated.
        Assert.Equal("5", Main.main_Rank_Panel.textMyRank.text);
        Assert.Equal("40", Main.main_Rank_Panel.textMyScore.text);
        Assert.Equal(2, Main.main_Rank_Panel.ScrollView_Rank.GetComponentsInChildren().Count());
    }

    // A typed nickname is checked and registered with the game server, then stored.
    [Fact]
    public void NicknameIsRegistered()
    {
        // A random suffix gives each run a name the server has not seen. Only the nine-character
        // prefix is expected to be stored; the four typed digits after it are not kept.
        string name = "N" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Assert.Equal("ok", Player.Type("InputField_NickName", name + "2345"));
        Click("InputField_SetNickName.EndEdit");
        // Registration goes through the game server, so the test polls for up to 5 s instead of
        // asserting at once.
        WaitUntil(() => Singleton<InstantDeviceID>.Instance.GetNickName() == name, 5);

        Main.result_SetNickName_Panel.Show();
        // The second name drops the leading "N" and adds "x", keeping it nine characters long and
        // different from the first.
        name = name.Substring(1) + "x";
        Main.result_SetNickName_Panel.inputField_SetNickName.text = name;
        Click("Result_SetNickName_Panel.Click_OK");
        WaitUntil(() => !Main.result_SetNickName_Panel.gameObject.activeSelf, 5);
        Assert.Equal(name, Singleton<InstantDeviceID>.Instance.GetNickName());
        Assert.Equal(1, PlayerPrefs.GetInt("IsButton_NickName"));
    }

    // The switches are kept, the settings panel shows them, and sounds obey them.
    [Fact]
    public void SoundAndMusicSwitches()
    {
        // sources[0] plays the background music and sources[1] plays effects such as the "Click"
        // sound.
        var sources = Singleton<GameSoundManager>.Instance.gameObject.GetComponents<AudioSource>();
        Assert.True(sources[0].isPlaying);
        Click("GameSettingManager.Sound_Off");
        Click("GameSettingManager.BGM_Off");
        Player.Wait(0.1f);
        Assert.False(sources[0].isPlaying);
        // Restart checks that both switches were stored: music stays off, and the rate button
        // plays no sound.
        Restart();

        sources = Singleton<GameSoundManager>.Instance.gameObject.GetComponents<AudioSource>();
        Assert.False(sources[0].isPlaying);
        Click("Button_Rate.Click_Button");
        Assert.False(sources[1].isPlaying);
        Click("Main_Settings_Panel.SetActive");
        Assert.False(Main.main_Settings_Panel.Toggle_Sound.isOn);
        Assert.False(Main.main_Settings_Panel.Toggle_BGM.isOn);

        Click("GameSettingManager.Sound_On");
        Click("Button_Rate.Click_Button");
        Assert.True(sources[1].isPlaying);
        Assert.Equal("Click", sources[1].clip.name);
        Click("GameSettingManager.BGM_On");
        // A short wait lets the music start again after BGM_On.
        Player.Wait(0.1f);
        Assert.True(sources[0].isPlaying);
    }

    // The rating prompt keeps the rating; the rate, help and store links open.
    [Fact]
    public void RatingPromptAndLinks()
    {
        Click("Button_Help.Click_Button");
        // The help button opens its link, and the stub's Application.lastURL records it.
        Assert.Equal("https://www.studio-community.example/", Application.lastURL);
        StartRound();
        // With a round running, pressing C leads to the first rating panel.
        Player.Key(KeyCode.C);
        Assert.True(Main.result_Comment_1_Panel.gameObject.activeSelf);
        Click("Result_Comment_1_Panel.Click_Rate_4");
        // Rating 4 lights radio image 3 only (zero-based) and stores 4 under "SetComment_1". OK
        // then moves on to the second prompt.
        Assert.True(Main.result_Comment_1_Panel.radioImgs[3].activeSelf);
        Assert.False(Main.result_Comment_1_Panel.radioImgs[4].activeSelf);
        Click("Result_Comment_1_Panel.Click_OK");
        Assert.Equal(4, PlayerPrefs.GetInt("SetComment_1"));
        Assert.False(Main.result_Comment_1_Panel.gameObject.activeSelf);
        Assert.True(Main.result_Comment_2_Panel.gameObject.activeSelf);
        Click("Result_Comment_2_Panel.ClickButton_3");
        // The third button of the second prompt stores 1 under "SetComment_2" and opens the store
        // page.
        Assert.Equal(1, PlayerPrefs.GetInt("SetComment_2"));
        Assert.Equal("market://details?id=com.example.mg020", Application.lastURL);
    }

    // A new best score opens the share popup; the screenshot caption names the player and the score.
    [Fact]
    public void SharePopupAndScreenshotCaption()
    {
        Click("Button_Share.Click_Share");
        Assert.True(Main.share_PanelPopUp.gameObject.activeSelf);
        var photo = Main.share_PanelPopUp.transform.Find("SharePhoto").GetComponent<SharePhoto>();
        photo.SetImg();
        // SetImg hides the photo for the first frame and shows it again within 0.1 s.
        Engine.Step(Player.Frame);
        Assert.False(photo.gameObject.activeSelf);
        Player.Wait(0.1f);
        Assert.True(photo.gameObject.activeSelf);
        Click("Share_PanelPopUp.Hide");

        StartRound();
        // A score of 12 in the round is a new best, so the share popup opens.
        Singleton<GameScoreManager>.Instance.currentScore = 12;
        Player.Key(KeyCode.C);
        Player.Wait(0.1f);
        Assert.True(Main.share_PanelPopUp.gameObject.activeSelf);

        Singleton<InstantDeviceID>.Instance.SetNickName("Ann");
        Main.screenShot.CaptureScreenshot();
        // The caption uses the current nickname, and the top label shows the score.
        Assert.Equal("Created by Ann", Main.screenShot.CreateBy.Text);
        Assert.Equal("12", Main.screenShot.Label_Top_2.GetComponent<Text>().text);
    }

    // The back key closes the top popup, else toggles the exit panel; Exit quits.
    [Fact]
    public void BackKeyClosesPopupsThenTogglesExit()
    {
        for (int i = 0; i < 2; i++)
        {
            // The loop runs twice to show that closing the cross-promotion popup with Escape never
            // also opens the exit panel.
            Click("PopUp_CrossPromotion_Normal.Show");
            Player.Key(KeyCode.Escape);
            Assert.False(Singleton<CrosspromotionManager>.Instance.PopUp_CrossPromotion_Normal.gameObject.activeSelf);
            Assert.False(Singleton<BackButtonManager>.Instance.main_Exit_Panel.gameObject.activeSelf);
        }
        Click("Button_Rank.Click_Button");
        Click("Button_FreeGold.Click_Button");
        // Escape closes the top popup first: FreeGold, opened last, closes while Rank stays open.
        // The next Escape closes Rank.
        Player.Key(KeyCode.Escape);
        Assert.False(Main.main_FreeGold.gameObject.activeSelf);
        Assert.True(Main.main_Rank_Panel.gameObject.activeSelf);
        Player.Key(KeyCode.Escape);
        Assert.False(Main.main_Rank_Panel.gameObject.activeSelf);
        var exit = Singleton<BackButtonManager>.Instance.main_Exit_Panel;
        Assert.False(exit.gameObject.activeSelf);
        Player.Key(KeyCode.Escape);
        Assert.True(exit.gameObject.activeSelf);
        Player.Key(KeyCode.Escape);
        Assert.False(exit.gameObject.activeSelf);
        // This Escape reopens the exit panel so Click_Exit can be pressed.
        Player.Key(KeyCode.Escape);
        Click("Main_Exit_Panel.Click_Exit");
        Assert.True(Application.quitRequested);

        StartRound();
        Click("Button_GamePause.ClickButton");
        Player.Key(KeyCode.Escape);
        // During a round, Escape closes the pause UI and play resumes, so a shot leaves the state
        // at ReadyShoot.
        Assert.False(Play.gamePauseUI.gameObject.activeSelf);
        Shoot(new Vector2(0.2f, 1));
        Assert.Equal(GameTimelineManager.GamePlayState.ReadyShoot, State);
    }
}

static class RankCells
{
    /// <summary>
    /// Returns the RankItem of each active direct child only, not deeper descendants. The
    /// non-generic call in the rank test binds to this extension.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<RankItem> GetComponentsInChildren(this Component c) =>
        Enumerable.Range(0, c.transform.childCount).Select(i => c.transform.GetChild(i))
            .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<RankItem>()).Where(r => r != null);
}
