/*
 * Coordinates the game's ads: rewarded video goes through UnityAdsManager, and a timer drives
 * banner and interstitial loading. The timer runs once on enable and then every 10 seconds. The
 * two public flags mark a request that is in flight or done. AdmobManager's failure and reset
 * handlers clear them so the timer asks again, and OnDisable stops the timer and clears both. A
 * finished rewarded video comes back through OnCompleteRewardedVideo.
 */
using System;
using UniRx;
using UnityEngine;

public class AdsMediation : Singleton<AdsMediation>
{
    System.IDisposable rxIntervalDisposable = Disposable.Empty;
    [HideInInspector]
    public bool IsRequestBanner = false;
    [HideInInspector]
    public bool IsRequestInterstitial_Admob = false;

    protected AdsMediation() { }

    public bool IsIsAvailable_RewardedVideo()
    {
        // 비디오 광고 로드 여부 체크
        if (Singleton<UnityAdsManager>.Instance.IsAvailable())
        {
            return true;
        }
        return false;
    }

    public void ShowRewardedVideo()
    {
        Singleton<UnityAdsManager>.Instance.ShowRewardedVideo();
    }

    public void OnCompleteRewardedVideo()
    {
        Main.Instance.adsTickManager.AddTick();
        // When result_Panel.IsRetry is 1, the reward completes the retry; otherwise it goes to the
        // free-gold panel.
        if ((int)Main.Instance.result_Panel.IsRetry == 1)
        {
            Main.Instance.result_Panel.Click_Retry_Complete();
        }
        else
        {
            Main.Instance.main_FreeGold.Complete_Video();
        }
    }

    //==================================================================================

    void AdsCheckTimer()
    {
        AdsCheckerTimer_Run();

        // The subscription is kept so OnDisable can dispose it; otherwise the interval would keep
        // firing after the object is disabled.
        rxIntervalDisposable = Observable.Interval(TimeSpan.FromSeconds(10.0)).Subscribe(_ =>
        {
            AdsCheckerTimer_Run();
        });

    }

    void AdsCheckerTimer_Run()
    {
        // Requests are made only on Android and iOS devices, so nothing loads in the editor.
        if (UnityEngine.Application.platform == RuntimePlatform.Android || UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (!IsRequestBanner)
            {
                if (Singleton<CustomGameBalanceData>.Instance.Ads_Banner)
                {
                    IsRequestBanner = true;
                    Singleton<AdmobManager>.Instance.RequestBanner();
                }
            }

            if (!IsRequestInterstitial_Admob)
            {
                if (Singleton<CustomGameBalanceData>.Instance.Ads_Interstitial)
                {
                    // A loaded interstitial that is still waiting to be shown is not replaced.
                    if (Singleton<AdmobManager>.Instance.interstitial == null || !Singleton<AdmobManager>.Instance.interstitial.IsLoaded())
                    {
                        IsRequestInterstitial_Admob = true;
                        Singleton<AdmobManager>.Instance.RequestInterstitial();
                    }
                }
            }
        }
    }

    //==================================================================================

    void OnEnable()
    {
        AdsCheckTimer();
    }

    void OnDisable()
    {
        rxIntervalDisposable.Dispose();
        rxIntervalDisposable = Disposable.Empty;

        IsRequestBanner = false;
        IsRequestInterstitial_Admob = false;
    }
}
