/*
 * Per-app configuration held in the CodeStage anti-cheat obscured types, which keep values
 * disguised in memory. The field initializers give defaults, and Awake overwrites most of them
 * when AppSwitch reports either of two app IDs.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class StaticSet : Singleton<StaticSet>
{
    public ObscuredBool IsLog = false;
    public ObscuredBool IsTest = false;

    /// <summary>
    /// Defaults used for any app ID that Awake does not match.
    /// </summary>
    public ObscuredString AppVersion = "0.0.1";
    public ObscuredInt AppVersionCode = 1;
    public ObscuredInt AppID = 1;
    public ObscuredInt PhotonServerVersion = 1;
    public ObscuredInt GhostPlayDataVersion = 1;

    public ObscuredString SceneName = "_MG002";
    public ObscuredString AppName = "Road Fighter 30";

    public ObscuredString GATrackingID = "YOUR_GA_TRACKING_ID";
    public ObscuredString OpenURLStore = "itms-apps://itunes.apple.com/app/idYOUR_ID";
    public ObscuredString OpenURLStoreForShare = "itms-apps://itunes.apple.com/app/idYOUR_ID";

    public ObscuredInt BalanceDataVersion = 1;
    public ObscuredInt LocalizationDataVersion = 1;
    public ObscuredInt NoticeDataVersion = 1;
    public ObscuredInt CrossPromotionDataVersion = 1;
    public ObscuredInt RewardedCrosspromotionDataVersion = 1;

    protected StaticSet()
    {
    }
    
    /// <summary>
    /// Runs when the component wakes, so anything reading these fields before then sees the
    /// initializer values.
    /// </summary>
    void Awake()
    {
       // Both sides are cast to int to compare the AppSwitch value with the enum member.
       if ((int)Singleton<AppSwitch>.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_20_Android)
       {
            AppVersion = "1.0.0";
            AppVersionCode = 100;
            // Stores the AppSwitch ID itself rather than a constant.
            AppID = Singleton<AppSwitch>.Instance.AppID;
            PhotonServerVersion = 1;
            SceneName = "_MG020";
            AppName = "Spinner Ballz";
            GATrackingID = "YOUR_GA_TRACKING_ID";
            OpenURLStore = "market://details?id=com.example.mg020";
            OpenURLStoreForShare = "https://play.google.com/store/apps/details?id=com.example.mg020";

            // Data versions differ from the defaults here; the second branch repeats the same
            // numbers, and only the store links differ between the two branches.
            BalanceDataVersion = 0;
            LocalizationDataVersion = 0;
            NoticeDataVersion = 1;
            CrossPromotionDataVersion = 0;
            RewardedCrosspromotionDataVersion = 1;

        }
        else if ((int)Singleton<AppSwitch>.Instance.AppID == (int)AppSwitch.AppIDType.MiniGame_20_iOS)
        {
            AppVersion = "1.0.0";
            AppVersionCode = 100;
            AppID = Singleton<AppSwitch>.Instance.AppID;
            PhotonServerVersion = 1;
            SceneName = "_MG020";
            AppName = "Spinner Ballz";
            GATrackingID = "YOUR_GA_TRACKING_ID";
            OpenURLStore = "itms-apps://itunes.apple.com/app/idYOUR_ID";
            OpenURLStoreForShare = "https://itunes.apple.com/app/spinner-ball/idYOUR_ID";

            BalanceDataVersion = 0;
            LocalizationDataVersion = 0;
            NoticeDataVersion = 1;
            CrossPromotionDataVersion = 0;
            RewardedCrosspromotionDataVersion = 1;
        }
    }
}
