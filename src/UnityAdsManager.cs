/*
 * Wraps Unity Ads rewarded video. Start initializes the SDK with the game ID for the current
 * AppID, and the rewarded placement is checked and shown on request. Only a finished view is
 * passed to AdsMediation.OnCompleteRewardedVideo; skipped or failed views grant nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : Singleton<UnityAdsManager>
{

    //==================================================================================

    protected UnityAdsManager() { }

    //==================================================================================

    public void Start()
    {
        Init();
    }

    public void Init()
    {
        if (Singleton<AppSwitch>.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_20_Android)
        {
            // The second argument turns test mode off.
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_ANDROID", false);
        }
        else if (Singleton<AppSwitch>.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_20_iOS)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_IOS", false);
        }
    }

    public bool IsAvailable()
    {
        bool isAvailable = Advertisement.IsReady("rewardedVideo");

        return isAvailable;
    }

    public bool ShowRewardedVideo()
    {
        bool result = true;
        // Returns false without showing anything when the placement is not ready, so callers can
        // react at once. A true result only means the ad was started, not that it was finished.
        if (IsAvailable())
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            result = false;
        }

        return result;
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Singleton<AdsMediation>.Instance.OnCompleteRewardedVideo();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
