/*
 * Limits how often a rewarded ad may be offered, using two counters and a cooldown time that are
 * stored per app ID through ES2. SetData() reads three limits from the "movieAds" balance data
 * and, when CheckDaily("AdsTick") returns true, refills the stored counters. IsShowAds() allows an
 * ad while either counter is above zero and the stored cooldown time has passed. AddTick() uses up
 * one showing after an ad and starts the cooldown when a burst runs out. GetData and SetData are
 * the string key-value storage that both methods use.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsTickManager : MonoBehaviour
{
    /// <summary>
    /// JSON shape of the "movieAds" entry: movieAdsControl holds three numeric strings, in order
    /// showings per day, showings per burst, and cooldown minutes.
    /// </summary>
    private class DataMovieAds
    {
        public string[] movieAdsControl;
    }

    /// <summary>
    /// These defaults apply only until SetData() overwrites them from balance data.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt DayTickCount = 1;      // 하루 몇번 보여줄지!
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt OneTickCount = 4;      // 광고가 발동되면 몇번 보여줄지!
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt OneTickDelay = 30;     // 분단위 = 30분!

    void Start()
    {
       
    }

    void Update()
    {

    }

    public void SetData()
    {
        // Each entry must parse as an integer. int.Parse throws on bad text, and an entry that
        // fails leaves the limits after it at their previous values.
        DataMovieAds DMA = JsonFx.Json.JsonReader.Deserialize<DataMovieAds>(Singleton<BalanceDataManager>.Instance.GetData("movieAds"));

        DayTickCount = int.Parse(DMA.movieAdsControl[0]);
        OneTickCount = int.Parse(DMA.movieAdsControl[1]);
        OneTickDelay = int.Parse(DMA.movieAdsControl[2]);

        // The counters are refilled only when CheckDaily returns true; otherwise the stored
        // counters carry over unchanged.
        if (Singleton<BalanceDataManager>.Instance.CheckDaily("AdsTick"))
        {
            // The burst counter starts full, so the first burst is available without spending a
            // day count.
            SetData("CurrentOneTickCount", OneTickCount.ToString());
            SetData("CurrentDayTickCount", DayTickCount.ToString());
        }
    }

    public bool IsShowAds()
    {
        bool check = false;

        // GetData returns "0" for a missing key, so before the first refill both counters read 0
        // and no ad is offered.
        int Current_OneTickCount = int.Parse(GetData("CurrentOneTickCount"));
        int Current_DayTickCount = int.Parse(GetData("CurrentDayTickCount"));

        if (Current_DayTickCount > 0 || Current_OneTickCount > 0)
            check = true;

        if(check)
        {
            // Compares UTC DateTime ticks (100-nanosecond units) with the stored AddTick_Delay. A
            // missing key reads as 0, which the current time always exceeds, so no cooldown
            // applies.
            long ln_NowTime = System.DateTime.UtcNow.Ticks;
            long ln_Target = long.Parse(GetData("AddTick_Delay"));

            if (ln_NowTime < ln_Target)
                check = false;
        }

        return check;
    }

    /// <summary>
    /// Worked trace with limits 1, 4 and 30: the counters start at burst 4 and day 1. Four calls
    /// take the burst count 3, 2, 1, 0, and the last one sets a 30-minute cooldown. The next call
    /// finds burst 0 and day 1, so it refills the burst to 4, sets day to 0 and counts this showing
    /// (burst 3). Four showings later the cooldown is set again and IsShowAds stays false. That
    /// gives eight showings in total.
    /// </summary>
    public void AddTick()
    {
        int Current_OneTickCount = int.Parse(GetData("CurrentOneTickCount"));
        int Current_DayTickCount = int.Parse(GetData("CurrentDayTickCount"));

        //위에 코드에서 check가 되지 않는다면 붙지도않음.
        if (Current_OneTickCount > 0)
        {
            Current_OneTickCount--;

            // The cooldown starts only when a burst reaches zero, not after every showing.
            if(Current_OneTickCount == 0)
                SetData("AddTick_Delay", System.DateTime.UtcNow.AddMinutes(OneTickDelay).Ticks.ToString());
        }
        else if (Current_DayTickCount > 0)
        {
            // Starting a new burst spends one day count and counts the current showing right away,
            // so a burst of N gives N showings including this one.
            Current_OneTickCount = OneTickCount;
            Current_DayTickCount--;

            Current_OneTickCount--;

            if (Current_OneTickCount == 0)
                SetData("AddTick_Delay", System.DateTime.UtcNow.AddMinutes(OneTickDelay).Ticks.ToString());
        }


        

        // Both counters are written back on every call, even when neither changed.
        SetData("CurrentOneTickCount", Current_OneTickCount.ToString());
        SetData("CurrentDayTickCount", Current_DayTickCount.ToString());
    }

    /// <summary>
    /// Keys become "DataAdsTick_" tags inside a file named per app ID. The "0" default lets callers
    /// run int.Parse and long.Parse on the first run.
    /// </summary>
    public string GetData(string key)
    {
        string data = "0";

        if (ES2.Exists("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=DataAdsTick_" + key))
        {
            data = ES2.Load<string>("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=DataAdsTick_" + key + "&encrypt=true");
        }

        return data;
    }

    /// <summary>
    /// Values are stored as strings, so callers turn counts and ticks into text with ToString
    /// before saving.
    /// </summary>
    public void SetData(string key, string data)
    {
        // Written encrypted; GetData loads with the same flag.
        ES2.Save(data, "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=DataAdsTick_" + key + "&encrypt=true");
    }
}
