/*
 * End-of-game results screen. For online games, Show() swaps the main UI to this panel, fills
 * score, best and honey through SetInfo(), starts the honey animation and submits the score when
 * connected. SetInfo() turns stored honey plus this run's honey into whole boxes (openItemCount)
 * and saves the remainder. PlayHoneyBox_Coroutine flies one icon per honey into the jar, grants
 * coins for the boxes, then decides whether the rewarded Retry button appears. IsRetry gates that
 * button: Click_Retry moves it from 0 to 1, Click_Retry_Complete sets 2, and the coroutine
 * re-checks the button only at 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MiniGame;

public class Result_Panel : MonoBehaviour
{
    public GameObject HoneyIcon;
    public Transform EffectPos;
    public Transform HoneyStartPos;
    public Transform HoneyEndPos;

    public Animator HoneyJarAnim;
    public Slider HoneyBoxProgressBar;
    public Text text_Score;
    public Text text_Best;
    public Text text_Honey;
    public Text boxHoneyCount;

    public GameObject Button_Main_Center;
    public GameObject OnNetwork_ForMulti;
    private int openItemCount;
    public GameObject Button_Retry;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt IsRetry = 0;

    /// <summary>
    /// Shows a rewarded video only when one is available; otherwise the click just plays a sound.
    /// </summary>
    public void Click_ButtonDiamondAds()
    {
        Singleton<GameSoundManager>.Instance.PlayClick();
        if (Singleton<AdsMediation>.Instance.IsIsAvailable_RewardedVideo())
        {
            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent("ShowRewardedVideo");
            Singleton<AdsMediation>.Instance.ShowRewardedVideo();
        }
    }

    /// <summary>
    /// Adds a flat 10 to the coin balance on each click.
    /// </summary>
    public void Click_ButtonDiamondBonus()
    {
        Singleton<GameSoundManager>.Instance.PlayClick();

        Singleton<FirebaseAnalyticsManager>.Instance.LogEvent("DiamondBonus_10");

        Singleton<LocalDataManager>.Instance.SetCoin(Singleton<LocalDataManager>.Instance.GetCoin() + 10);
    }


    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt SaveMakeLine = 0;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt SaveScore = 0;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt SaveBallCount = 0;


    /// <summary>
    /// Set Result Info!
    /// 결과창 정보 세팅!
    /// </summary>
    public void SetInfo()
    {
        // The best score is written before it is read back for display, so the text reflects
        // whatever SetBestScore stored for this run.
        Singleton<LocalDataManager>.Instance.SetBestScore(Singleton<GameScoreManager>.Instance.currentScore);

        text_Score.text = Singleton<GameScoreManager>.Instance.currentScore.ToString();
        text_Best.GetComponent<LocalizationItem>().SetText(Singleton<LocalDataManager>.Instance.GetBestScore());
        text_Honey.text = Singleton<GameScoreManager>.Instance.currentHoney.ToString();

        int myHoneyCount = Singleton<LocalDataManager>.Instance.GetHoney();

        SetHoneyBoxCount(myHoneyCount);

        // Box size is resultCoinBox[0]. Example: box size 10, stored honey 7, run honey 15 gives a
        // total of 22, so openItemCount is 2 and the remainder 2 is saved. A box size of 0 makes
        // the division throw.
        openItemCount = (myHoneyCount + (int)Singleton<GameScoreManager>.Instance.currentHoney) / int.Parse(GamePlay.Instance.gameBalanceManager.resultCoinBox[0]);
        int leftBoxCount = (myHoneyCount + (int)Singleton<GameScoreManager>.Instance.currentHoney) % int.Parse(GamePlay.Instance.gameBalanceManager.resultCoinBox[0]);
        Singleton<LocalDataManager>.Instance.SetHoney(leftBoxCount);
    }


    /// <summary>
    /// Only the Online start type is handled; for Offline, Show() does nothing.
    /// </summary>
    public void Show()
    {
        Singleton<GameSoundManager>.Instance.SoundStopAll();
        Singleton<GameSoundManager>.Instance.PlayBGM();

        if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Online)
        {

            Singleton<AdmobManager>.Instance.ShowBanner();

            
            Singleton<GameStartManager>.Instance.gamePlay_UI.SetActive(false);

            Main.Instance.gameObject.SetActive(true);

            Main.Instance.BackPanel.SetActive(false);
            Main.Instance.Main_Panel.gameObject.SetActive(false);
            Main.Instance.result_Panel.gameObject.SetActive(true);

            OnNetwork_ForMulti.SetActive(true);

            // The Main and Retry buttons stay hidden until the coroutine finishes, so the player
            // can't leave mid-animation.
            Button_Main_Center.SetActive(false);
            Button_Retry.SetActive(false);
            
            Main.Instance.share_PanelPopUp.Show();
            SetInfo();

            // Must follow SetInfo(), because the coroutine relies on openItemCount and the counter
            // texts set there.
            PlayHoneyBox();

            if (Singleton<IRVManager>.Instance.IsConnected())
            {
                // The score is read back from the text SetInfo() wrote. The callback passed is
                // null.
                Protocol_UpdateRank.Request(null, int.Parse(text_Score.text), 0);
            }
        }
        else if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Offline)
        {

        }


        
    }

    public void PlayHoneyBox()
    {
        // Started by name, so the string must match the coroutine method's name.
        StartCoroutine("PlayHoneyBox_Coroutine");
    }

    /// <summary>
    /// play Honey Effect -> result_Panel
    /// before end game / calc Honey!
    /// 게임 종료전 꿀 계산전에!
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayHoneyBox_Coroutine()
    {

        // When this run earned no honey, the animation and box reward are skipped.
        if ((int)Singleton<GameScoreManager>.Instance.currentHoney > 0)
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < (int)Singleton<GameScoreManager>.Instance.currentHoney; i++)
            {
                // The run's honey text counts down while the jar counter counts up on arrival.
                text_Honey.text = (int.Parse(text_Honey.text) - 1).ToString();

                GameObject honey = Instantiate(HoneyIcon);
                honey.transform.SetParent(EffectPos);
                honey.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                honey.transform.position = HoneyStartPos.position;
                List<Vector3> paths = new List<Vector3>();
                // The waypoint lies halfway between start and end in x, with y randomised within
                // ±1 of the start. The CatmullRom path through it curves each icon's flight.
                paths.Add(new Vector3(HoneyStartPos.position.x - ((HoneyStartPos.position.x - HoneyEndPos.position.x) / 2.0f), UnityEngine.Random.Range(HoneyStartPos.position.y - 1.0f, HoneyStartPos.position.y + 1.0f), 0.0f));
                paths.Add(HoneyEndPos.position);
                honey.transform.DOPath(paths.ToArray(), 0.7f, PathType.CatmullRom).OnComplete(() =>
                {
                    Destroy(honey);
                    // The jar counter goes up only when an icon lands, 0.7 s after launch. With
                    // the earlier example it shows 7, wraps at 10 and 20, and ends at 2, matching
                    // the saved remainder.
                    AddHoneyBoxCount();
                });

                // More than 10 honey spreads all launches over about 2 s (40 honey is 0.05 s
                // apart). Otherwise launches are 0.1 s apart.
                if ((int)Singleton<GameScoreManager>.Instance.currentHoney > 10)
                    yield return new WaitForSeconds(2.0f / (int)Singleton<GameScoreManager>.Instance.currentHoney);
                else
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }

            int myHoneyCount = Singleton<LocalDataManager>.Instance.GetHoney();
            if (openItemCount > 0)
            {
                yield return new WaitForSeconds(0.1f);
                // Coins for full boxes are granted after the last icon is launched.
                GetHoneyBoxReward(openItemCount);
            }
        }

        // Steps IsRetry 3 to 4 (hiding Retry) and 4 to 0. Values 1 and 2 are left as they are, so
        // the button is not re-evaluated.
        if (IsRetry == 3)
        {
            IsRetry = 4;
            Button_Retry.SetActive(false);
        }
        else if (IsRetry == 4)
        {
            IsRetry = 0;
        }


        if (IsRetry == 0)
        {
            // Retry is offered only when AdsTickManager allows an ad and a rewarded video is
            // ready.
            if(Main.Instance.adsTickManager.IsShowAds() && Singleton<AdsMediation>.Instance.IsIsAvailable_RewardedVideo())
            {
                Button_Retry.SetActive(true);
            }
            else
            {
                Button_Retry.SetActive(false);
            }
        }
       

        Button_Main_Center.SetActive(true);
    }

    /// <summary>
    /// Each box rolls UnityEngine.Random.Range with int bounds, where the upper bound is excluded.
    /// With 5 and 10, each box gives 5 to 9 coins.
    /// </summary>
    private void GetHoneyBoxReward(int openItemCount)
    {
        int totalDiamond = 0;
        for (int i = 0; i < openItemCount; i++)
        {
            totalDiamond += Random.Range(int.Parse(GamePlay.Instance.gameBalanceManager.resultCoinBox[1]), int.Parse(GamePlay.Instance.gameBalanceManager.resultCoinBox[2]));
        }

        Singleton<LocalDataManager>.Instance.SetCoin(Singleton<LocalDataManager>.Instance.GetCoin() + totalDiamond);
        Main.Instance.main_RewardGold.Show(Main_RewardGold.GetType.Honey, totalDiamond);
    }

    public void SetHoneyBoxCount(int count)
    {
        boxHoneyCount.text = count.ToString();
    }

    /// <summary>
    /// Wraps to 0 on reaching the box size, in step with SetInfo's modulo.
    /// </summary>
    public void AddHoneyBoxCount()
    {
        HoneyJarAnim.Play("Play", -1, 0f);

        int currentCount = int.Parse(boxHoneyCount.text) + 1;
        if (currentCount == int.Parse(GamePlay.Instance.gameBalanceManager.resultCoinBox[0]))
            currentCount = 0;
        boxHoneyCount.text = currentCount.ToString();
        // Float division lets the bar fill in fractions, e.g. 3/10 = 0.3.
        HoneyBoxProgressBar.value = currentCount / float.Parse(GamePlay.Instance.gameBalanceManager.resultCoinBox[0]);
    }


    //-------------------------

    private void SetButton_NickName()
    {
    }

    /// <summary>
    /// Show() passes a null callback, so this handler runs only if another request passes it.
    /// Deserialisation errors are caught and logged.
    /// </summary>
    public void Protocol_UpdateRank_Complete(DefineType.ResponseCode rCode, string rDataStr)
    {
        if (rCode == DefineType.ResponseCode.Success)
        {
            try
            {
                RES_UpdateRank JD = JsonFx.Json.JsonReader.Deserialize<RES_UpdateRank>(rDataStr);

                Singleton<NetworkManager>.Instance.IsViewLoading = true;

                if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Online)
                {

                }
                else if (Singleton<GameStartManager>.Instance.CurrentGameStartType == GameStartManager.GameStartType.Offline)
                {

                }
            }
            catch (System.Exception ex)
            {
                Debug.Log("Exception = " + ex.ToString());
            }
        }
        else if (rCode == DefineType.ResponseCode.Fail)
        {

        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }


    public void Click_Rate()
    {
        Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_UI("Button", "Rate");

        Application.OpenURL(Singleton<StaticSet>.Instance.OpenURLStore);
    }

    public void Click_Main()
    {
        Singleton<GameSoundManager>.Instance.PlayClick();

        // The game is reset before the interstitial. An ad exception is caught, so IsViewLoading
        // is still set.
        Singleton<GameStartManager>.Instance.ResetGame();

        try
        {
            Singleton<AdmobManager>.Instance.ShowInterstitial();
        }
        catch (System.Exception ex)
        {
            Debug.Log("Exception = " + ex.ToString());
        }

        Singleton<NetworkManager>.Instance.IsViewLoading = true;
    }

    /// <summary>
    /// Clears saved game data, then takes the same path as Click_Main.
    /// </summary>
    public void Click_Main_ResetGameSaveData()
    {
        //게임 로컬 데이터 리셋!
        GamePlay.Instance.gameLocalDataManager.ResetGameDatas();

        Click_Main();
    }

    public void ReplayGame()
    {
    }



    public void Click_EditNickName()
    {
        Singleton<GameSoundManager>.Instance.PlayClick();

        Main.Instance.result_SetNickName_Panel.Show();
    }

    /// <summary>
    /// If any condition fails, the click only hides the button.
    /// </summary>
    public void Click_Retry()
    {
        if (Main.Instance.adsTickManager.IsShowAds() && Singleton<AdsMediation>.Instance.IsIsAvailable_RewardedVideo() && IsRetry == 0)
        {
            IsRetry = 1;
            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_UI("Button", "Retry");

            Singleton<FirebaseAnalyticsManager>.Instance.LogEvent("ShowRewardedVideo");
            Singleton<AdsMediation>.Instance.ShowRewardedVideo();
        }
        else
        {
            Button_Retry.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// retry 를 광고를 끝까지 시청 했을 경우 실행.
    /// 닫기 했을 경우 실행되지않는다.
    /// </summary>
    public void Click_Retry_Complete()
    {
        if (Singleton<StaticSet>.Instance.IsLog)
            print("Click_Retry_Complete ()");

        // Set to 2 so the coroutine won't offer Retry again. Saved data is cleared before the game
        // restarts.
        IsRetry = 2;
        Button_Retry.gameObject.SetActive(false);

        GamePlay.Instance.gameLocalDataManager.ResetGameDatas();

        Singleton<GameStartManager>.Instance.ResetGame();
        Singleton<GameStartManager>.Instance.GameStart();
    }
}
