/*
 * Loads and shows AdMob banner and interstitial ads, and builds a per-user ID string for an
 * offerwall. AdsMediation's timer sets its IsRequestBanner or IsRequestInterstitial_Admob flag and
 * then calls RequestBanner or RequestInterstitial. The load-failure handlers here and
 * ResetAvailable_Interstitial clear those flags again, so a failed or used ad is requested again
 * on a later tick. ShowBanner and ShowInterstitial are gated by the Ads_Banner and
 * Ads_Interstitial switches in CustomGameBalanceData. ShowInterstitial only shows an ad after a
 * randomly drawn number of calls, and OnDisable destroys both ad objects.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using JsonFx.Json;

public class AdmobManager : Singleton<AdmobManager>
{
    [HideInInspector]
    public BannerView bannerView;
    [HideInInspector]
    public InterstitialAd interstitial;

    [HideInInspector]
    public bool IsAvailable_Interstitial = false;

    /// <summary>
    /// Counts ShowInterstitial calls since the last interstitial was shown; it is reset to 0 only
    /// after a successful Show.
    /// </summary>
    int showInterstitialCount = 0;
    /// <summary>
    /// Number of calls needed before an interstitial is shown; 0 means no value has been drawn yet,
    /// so the next ShowInterstitial reads the min/max range and draws one.
    /// </summary>
    int showInterstitialSelectCount = 0;

    //==================================================================================

    protected AdmobManager() { }

    //==================================================================================

    void Start()
    {
    }

    /// <summary>
    /// Builds "&lt;session type&gt;_&lt;id&gt;_&lt;AppID&gt;", where guests use the device ID and
    /// Facebook or Google sessions use the session ID. For example, a guest on AppID 39 with device
    /// ID abc gets "Guest_abc_39". Any other session type leaves the first part empty, which gives
    /// "_39".
    /// </summary>
    public string GetOfferwallUserID()
    {
        string str = string.Empty;
        string sessionType = Singleton<SessionManager>.Instance.GetSessionType();
        // A missing session type is treated as a guest, so the Equals calls below never run on
        // null.
        if (sessionType == null)
        {
            sessionType = "Guest";
        }

        if (sessionType.Equals("Guest"))
        {
            str = sessionType + "_" + Singleton<InstantDeviceID>.Instance.GetDeviceID();
        }
        else if (sessionType.Equals("FacebookID") || sessionType.Equals("GoogleID"))
        {
            str = sessionType + "_" + Singleton<SessionManager>.Instance.GetSessionID();
        }

        str = str + "_" + Singleton<AppSwitch>.Instance.AppID.ToString();

        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("GetSuperSonicUserID() / " + str);
        }
        return str;
    }

    void OnEnable()
    {

    }

    /// <summary>
    /// Destroys both ads and clears the references, so the null checks here and in AdsMediation
    /// fail and a later request builds new objects.
    /// </summary>
    void OnDisable()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
        if (interstitial != null)
        {
            interstitial.Destroy();
            interstitial = null;
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Does nothing while banner ads are switched off, or before RequestBanner has created a
    /// banner.
    /// </summary>
    public void ShowBanner()
    {
        if (!Singleton<CustomGameBalanceData>.Instance.Ads_Banner)
        {
            return;
        }

        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    /// <summary>
    /// Each call destroys the earlier bannerView and makes a new one. Callers rely on
    /// AdsMediation.IsRequestBanner to request only once per enable.
    /// </summary>
    public void RequestBanner()
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("RequestBanner()");
        }
        string theBannerID = string.Empty;

        // The ad unit ID follows the fixed AppSwitch.AppID and stays empty for any other ID.
        if (Singleton<AppSwitch>.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_20_Android)
        {
            theBannerID = "YOUR_ADMOB_BANNER_ID_ANDROID";
        }
        else if (Singleton<AppSwitch>.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_20_iOS)
        {
            theBannerID = "YOUR_ADMOB_BANNER_ID_IOS";
        }

        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        // SmartBanner fits the screen width. The handlers are attached before LoadAd so that a
        // failed load reaches HandleAdFailedToLoad, which lets the timer retry.
        bannerView = new BannerView(theBannerID, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        bannerView.LoadAd(createAdRequest());
    }

    /// <summary>
    /// Destroys the earlier interstitial and makes a new one on each call. AdsMediation calls this
    /// only when the current one is null or not loaded.
    /// </summary>
    public void RequestInterstitial()
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("RequestInterstitial()");
        }
        string theInterstitialID = string.Empty;

        if (Singleton<AppSwitch>.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_20_Android)
        {
            theInterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID_ANDROID";
        }
        else if (Singleton<AppSwitch>.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_20_iOS)
        {
            theInterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID_IOS";
        }

        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        // The load handlers are attached before LoadAd so that both outcomes update
        // IsAvailable_Interstitial and the AdsMediation request flag.
        interstitial = new InterstitialAd(theInterstitialID);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        interstitial.LoadAd(createAdRequest());
    }

    private AdRequest createAdRequest()
    {
        // Each request is a default AdRequest with no extra targeting.
        return new AdRequest.Builder().Build();
    }

    //==================================================================================

    public void ShowInterstitial()
    {
        // While interstitials are enabled, every call counts toward the threshold, even when no ad
        // is loaded.
        if (!Singleton<CustomGameBalanceData>.Instance.Ads_Interstitial)
        {
            return;
        }
        ++showInterstitialCount;

        // The threshold is drawn on the first call and kept afterwards, because only
        // showInterstitialCount is reset after a show.
        if (showInterstitialSelectCount == 0)
        {
            string interstitialMinMaxStr = Singleton<BalanceDataManager>.Instance.GetData("Interstitial");

            DataJson_Interstitial json = JsonReader.Deserialize<DataJson_Interstitial>(interstitialMinMaxStr);

            // Random.Range with ints excludes its upper bound, so max + 1 makes max reachable: min
            // 3 and max 5 gives 3, 4 or 5. If both are 0, the value stays 0, the range is read
            // again on each call, and every call passes the check below.
            showInterstitialSelectCount = UnityEngine.Random.Range(json.min, json.max + 1);
        }

        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("showInterstitialCount = " + showInterstitialCount);
            print("showInterstitialSelectCount = " + showInterstitialSelectCount);
        }

        // With a threshold of 3, the first two calls only count and the third shows the ad if it
        // is loaded. If it is not loaded, the count keeps rising and each later call tries again
        // until a show resets it to 0.
        if (showInterstitialSelectCount <= showInterstitialCount)
        {
            if (interstitial != null && interstitial.IsLoaded())
            {
                interstitial.Show();
                // Clearing the flags right after Show lets AdsMediation's next timer tick request
                // a fresh interstitial for the next threshold.
                ResetAvailable_Interstitial();
                showInterstitialCount = 0;
                Singleton<FirebaseAnalyticsManager>.Instance.LogEvent("Show_Interstitial");
            }
            else
            {
                if (Singleton<StaticSet>.Instance.IsLog)
                {
                    print("Interstitial is not ready yet.");
                }
            }
        }
    }
    //==================================================================================


    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleAdLoaded event received.");
        }
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleFailedToReceiveAd event received with message: " + args.Message);
        }
        // Clearing the flag makes AdsMediation request a new banner on its next 10-second tick. A
        // banner that loads keeps the flag set, so no further requests are made.
        Singleton<AdsMediation>.Instance.IsRequestBanner = false;
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleAdOpened event received");
        }
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleAdClosing event received");
        }
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleAdClosed event received");
        }
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleAdLeftApplication event received");
        }
    }
    #endregion

    #region Interstitial callback handlers

    /// <summary>
    /// Clears both the request flag in AdsMediation and the local availability flag; it runs after
    /// a show and after a failed load.
    /// </summary>
    public void ResetAvailable_Interstitial()
    {
        Singleton<AdsMediation>.Instance.IsRequestInterstitial_Admob = false;
        IsAvailable_Interstitial = false;
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleInterstitialLoaded event received.");
        }
        // Only a successful load sets this, while AdsMediation checks interstitial.IsLoaded()
        // directly.
        IsAvailable_Interstitial = true;
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        }
        // Without this reset, IsRequestInterstitial_Admob would stay true and the timer would
        // never retry the interstitial.
        ResetAvailable_Interstitial();
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleInterstitialOpened event received");
        }
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleInterstitialClosing event received");
        }
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleInterstitialClosed event received");
        }
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleInterstitialLeftApplication event received");
        }
    }
    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleRewardBasedVideoLoaded event received.");
        }
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleRewardBasedVideoStarted event received");
        }
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleRewardBasedVideoClosed event received");
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Type and amount are read only for the log line, and no reward is granted here.
        string type = args.Type;
        double amount = args.Amount;
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        if (Singleton<StaticSet>.Instance.IsLog)
        {
            print("HandleRewardBasedVideoLeftApplication event received");
        }
    }
    #endregion

    /// <summary>
    /// Shape of the JSON stored under the Interstitial balance key, such as {"min":3,"max":5}. Both
    /// bounds are inclusive because of the +1 in ShowInterstitial.
    /// </summary>
    private class DataJson_Interstitial
    {
        public int min;
        public int max;
    }
}
