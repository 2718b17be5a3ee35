/*
 * Runs two free-gold offers, a timed free reward and a rewarded video. Each offer shows either its
 * claim button or a countdown; the video offer can also show a sold-out state. OnEnable rebuilds
 * both offers. Each countdown is a UniRx interval ticking every 0.5 s and held in freeCoinTimer or
 * freeAdsTimer. Every rebuild disposes the old interval first, so each offer has at most one
 * running. The click handlers grant coins from balance data and then rebuild the display.
 */
using MiniGame;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Advertisements;

public class Main_FreeGold : MonoBehaviour
{
    public GameObject Button_Free;
    public Text Button_Free_Text_Gold;
    public GameObject Button_Free_CoolTime;
    public Text Button_Free_CoolTime_Text_CoolTime;

    public GameObject Button_Video;
    public Text Button_Video_Text_Gold;
    public GameObject Button_Video_CoolTime;
    public Text Button_Video_CoolTime_Text_CoolTime;
    public GameObject Button_Video_Sellout;

    /// <summary>
    /// Starts as Disposable.Empty so the first Dispose call does nothing.
    /// </summary>
    IDisposable freeAdsTimer = Disposable.Empty;
    IDisposable freeCoinTimer = Disposable.Empty;

	public void OnEnable()
	{
		CheckFreeCoinTime();
		CheckFreeVideoTime();
	}

    /// <summary>
    /// Stops both countdowns while hidden; OnEnable rebuilds them.
    /// </summary>
    public void OnDisable()
    {
        freeCoinTimer.Dispose();
        freeCoinTimer = Disposable.Empty;
        freeAdsTimer.Dispose();
        freeAdsTimer = Disposable.Empty;
    }

    public void Show()
	{
		gameObject.SetActive(true);
        SetTexts();
    }

	public void Hide()
	{
		gameObject.SetActive(false);
	}

    public void CheckFreeVideoTime()
    {
        // Disposing first matters because the tick calls back into this method; without it,
        // intervals would pile up.
        freeAdsTimer.Dispose();
        freeAdsTimer = Disposable.Empty;

        if(Main.Instance.adsTickManager.IsShowAds() && AdsMediation.Instance.IsIsAvailable_RewardedVideo())
        {
            Button_Video.SetActive(true);
            Button_Video_CoolTime.SetActive(false);
            Button_Video_Sellout.SetActive(false);
        }
        else
        {
            // Both counts are stored as strings. When both are 0, no plays remain and the sold-out
            // state is shown instead of a countdown.
            int OneTiemCount = int.Parse(Main.Instance.adsTickManager.GetData("CurrentOneTickCount"));
            int DayTiemCount = int.Parse(Main.Instance.adsTickManager.GetData("CurrentDayTickCount"));

            if (OneTiemCount == 0 && DayTiemCount == 0)
            {
                Button_Video.SetActive(false);
                Button_Video_CoolTime.SetActive(false);
                Button_Video_Sellout.SetActive(true);
            }
            else
            {
                Button_Video.SetActive(false);
                Button_Video_CoolTime.SetActive(true);
                Button_Video_Sellout.SetActive(false);

                long calcTime = 0;
                // Absolute UTC tick at which a video can be offered again.
                long saveTick = long.Parse(Main.Instance.adsTickManager.GetData("AddTick_Delay"));

                calcTime = saveTick - DateTime.UtcNow.Ticks;
                Button_Video_CoolTime_Text_CoolTime.text = LongToTime(calcTime);

                // One immediate run shows the correct time before the first 0.5 s tick.
                CheckFreeVideoTime_Run(calcTime, saveTick);
                freeAdsTimer = Observable.Interval(TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
                {
                    CheckFreeVideoTime_Run(calcTime, saveTick);
                }
                );
            }
        }
    }

    /// <summary>
    /// Each tick works out the time left from saveTick again. Once it reaches 0, it either rebuilds
    /// to show the video button or stops the timer and shows sold out.
    /// </summary>
    void CheckFreeVideoTime_Run(long calcTime, long saveTick)
    {
        calcTime = saveTick - DateTime.UtcNow.Ticks;

        if (calcTime > 0)
        {
            Button_Video_CoolTime_Text_CoolTime.text = LongToTime(calcTime);
        }
        else
        {
            if (Main.Instance.adsTickManager.IsShowAds() && AdsMediation.Instance.IsIsAvailable_RewardedVideo())
            {
                // This call disposes the interval that is currently ticking before it sets up the
                // new state.
                CheckFreeVideoTime();
            }
            else
            {
                freeAdsTimer.Dispose();
                freeAdsTimer = Disposable.Empty;

                Button_Video.SetActive(false);
                Button_Video_CoolTime.SetActive(false);
                Button_Video_Sellout.SetActive(true);
            }
        }
    }

    public void CheckFreeCoinTime()
    {
        freeCoinTimer.Dispose();
        freeCoinTimer = Disposable.Empty;

        long time = LocalDataManager.Instance.GetFreeCoinTime();

        // The free reward can be claimed once the current UTC ticks reach the stored time.
        if (DateTime.UtcNow.Ticks >= time)
        {
            Button_Free.SetActive(true);
            Button_Free_CoolTime.SetActive(false);
        }
        else
        {
            Button_Free.SetActive(false);
            Button_Free_CoolTime.SetActive(true);

            long calcTime = time - DateTime.UtcNow.Ticks;

            if (calcTime > 0)
            {
                Button_Free_CoolTime_Text_CoolTime.text = LongToTime(calcTime);

                freeCoinTimer = Observable.Interval(TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
                {
                    calcTime = time - DateTime.UtcNow.Ticks;

                    if (calcTime > 0)
                    {
                        Button_Free_CoolTime_Text_CoolTime.text = LongToTime(calcTime);
                    }
                    else
                    {
                        // The rebuild disposes this interval and shows the free button.
                        CheckFreeCoinTime();
                    }
                }
                );
            }
            else
            {
                // Covers the case where the stored time is reached between the two clock reads;
                // the rebuild then shows the claim button.
                CheckFreeCoinTime();
            }
        }
    }

    /// <summary>
    /// Divides by 10,000,000 ticks per second and formats HH:MM:SS, padding values under 10. Hours
    /// are not capped, so 37,230,000,000 ticks gives 3723 s, which becomes "01:02:03".
    /// </summary>
    public string LongToTime(long time)
    {
        time = time / 10000000;
        string Time = string.Empty;

        long hour = time / 3600;
        time = time % 3600;
        long minute = time / 60;
        time = time % 60;
        long second = time;

        if (hour > 9)
            Time += hour + ":";
        else
            Time += "0" + hour + ":";

        if (minute > 9)
            Time += minute + ":";
        else
            Time += "0" + minute + ":";

        if (second > 9)
            Time += second;
        else
            Time += "0" + second;

        return Time;
    }

    public void SetTexts()
    {
        Button_Free_Text_Gold.GetComponent<LocalizationItem>().SetText(int.Parse(BalanceDataManager.Instance.GetData("freeRewardGold")));

        Button_Video_Text_Gold.GetComponent<LocalizationItem>().SetText(int.Parse(BalanceDataManager.Instance.GetData("movieAdsRewardGold")));
    }

    #region Input
    public void Click_Button_Free()
    {
        FirebaseAnalyticsManager.Instance.LogEvent_UI("Button", "FreeGold");
        ObscuredInt localCoin = ObscuredInt.Create(LocalDataManager.Instance.GetCoin());
        localCoin = ObscuredInt.Create(localCoin + int.Parse(BalanceDataManager.Instance.GetData("freeRewardGold")));

        LocalDataManager.Instance.SetCoin(localCoin);
        // 600,000,000 ticks is 60 seconds, so freeRewardTime counts minutes: "10" sets the next
        // claim 10 minutes ahead.
        LocalDataManager.Instance.SetFreeCoinTime(DateTime.UtcNow.Ticks + 600000000 * long.Parse(BalanceDataManager.Instance.GetData("freeRewardTime")));
        // Rebuilding straight away switches the free button to its countdown.
        CheckFreeCoinTime();

        Main.Instance.ForceOnEnable();
        Main.Instance.main_RewardGold.Show(Main_RewardGold.GetType.Free);
    }

    public void Click_Button_Video()
    {
        GameSoundManager.Instance.PlayClick();

        // If either check fails, the click only plays its sound.
        if (Main.Instance.adsTickManager.IsShowAds() && AdsMediation.Instance.IsIsAvailable_RewardedVideo())
        {
            FirebaseAnalyticsManager.Instance.LogEvent_UI("Button", "VideoGold");
            FirebaseAnalyticsManager.Instance.LogEvent("ShowRewardedVideo");

            AdsMediation.Instance.ShowRewardedVideo();

            // No coins are granted here; Complete_Video grants the video reward.
            CheckFreeVideoTime();
        }
    }

    /// <summary>
    /// Adds movieAdsRewardGold, shows the reward popup, refreshes the main and shop coin displays
    /// and rebuilds the video offer state.
    /// </summary>
    public void Complete_Video()
    {
        ObscuredInt localCoin = ObscuredInt.Create(LocalDataManager.Instance.GetCoin());
        localCoin = ObscuredInt.Create(localCoin + int.Parse(BalanceDataManager.Instance.GetData("movieAdsRewardGold")));

        LocalDataManager.Instance.SetCoin(localCoin);

        Main.Instance.main_RewardGold.Show(Main_RewardGold.GetType.Video);

        Main.Instance.ForceOnEnable();
        Main.Instance.main_Shop_Panel.SetCoin();

        CheckFreeVideoTime();
    }
    #endregion
}
