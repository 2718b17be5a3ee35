// Plain stand-ins for outside services that are not rebuilt: Unity Ads (ready once initialized;
// Show answers Finished, as after a watched video), AdMob (ads load at once; an interstitial is
// shown once per load), Firebase Analytics and Google Universal Analytics (events printed),
// Internet Reachability Verifier (holds its status), and the imported packages whose types the
// scripts never use (an empty namespace each, with a marker that makes the namespace visible).
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        internal static bool initialized;
        public static void Initialize(string gameId, bool testMode) { initialized = true; Console.WriteLine("[UnityAds] Initialize " + gameId); }
        public static bool IsReady(string placementId) => initialized;
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[UnityAds] Show " + placementId);
            // The result is given before Show returns, whereas Unity Ads calls back only once the
            // ad has closed.
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }
    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public abstract class AdStandIn
    {
        protected readonly string adUnitId;
        protected AdStandIn(string adUnitId) { this.adUnitId = adUnitId; }
        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// OnAdFailedToLoad and OnAdLeavingApplication are never raised here, since every load
        /// succeeds and nothing leaves the app.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        protected bool loaded;
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("[AdMob] " + GetType().Name + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        public void Destroy() => loaded = false;
        protected void Opened() => OnAdOpening?.Invoke(this, EventArgs.Empty);
        protected void Closed() => OnAdClosed?.Invoke(this, EventArgs.Empty);
    }

    public class BannerView : AdStandIn
    {
        public bool IsShown { get; private set; }
        public BannerView(string adUnitId, AdSize size, AdPosition position) : base(adUnitId) { }
        public void Show() => IsShown = true;
        public void Hide() => IsShown = false;
    }

    public class InterstitialAd : AdStandIn
    {
        public int ShownCount { get; private set; }
        public InterstitialAd(string adUnitId) : base(adUnitId) { }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            ShownCount++;
            Console.WriteLine("[AdMob] interstitial shown");
            // OnAdOpening and OnAdClosed both fire before Show returns, while a real interstitial
            // raises OnAdClosed only when the user dismisses it.
            Opened();
            Closed();
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;
        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public Parameter(string name, double value) { Name = name; Value = value; }
    }
}

public class GoogleUniversalAnalytics
{
    public static readonly GoogleUniversalAnalytics Instance = new GoogleUniversalAnalytics();
    public void sendEventHit(string eventCategory, string eventAction) => Console.WriteLine("[Analytics] " + eventCategory + " / " + eventAction);
}

public class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status { Offline, PendingVerification, Error, Mismatch, NetVerified }
    public delegate void StatusChangedDelegate(Status newStatus);
    /// <summary>
    /// Never called here, and status changes only when set from outside, whereas the real verifier
    /// updates both as it checks the connection.
    /// </summary>
    public StatusChangedDelegate statusChangedDelegate;
    public Status status = Status.Offline;
    public string lastError = "";
}

namespace DarkTonic.MasterAudio { internal static class Imported { } }
namespace Parabox.Stl { internal static class Imported { } }
namespace BehaviorDesigner.Runtime.Tasks { internal static class Imported { } }
namespace Drawing { internal static class Imported { } }
namespace BuildSettings { internal static class Imported { } }
namespace cTween { internal static class Imported { } }
namespace Helper.Core.Serializable { internal static class Imported { } }
