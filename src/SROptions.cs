/*
 * Holds one shared options object, reached through Current, that exposes game actions and raises a
 * name-based change event. Its nested attributes only store what their constructors are given (a
 * number range, a step size, a sort priority and a display name); nothing in this class reads
 * them. Each action method forwards one call to a manager on MiniGame.GameStart.Instance, so that
 * instance and its managers must already exist when the method is called.
 */
using System;
using System.ComponentModel;

public class SROptions
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        public readonly double Max;
        public readonly double Min;

        /// <summary>
        /// Min and max are stored as given, with no check that min is at most max.
        /// </summary>
        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SortAttribute : Attribute
    {
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    }

    public event SROptionsPropertyChanged PropertyChanged;

    public void OnPropertyChanged(string propertyName)
    {
        // An event with no subscribers is null, so invoking it without this check would throw a
        // NullReferenceException.
        if (PropertyChanged != null)
        {
            PropertyChanged(this, propertyName);
        }
    }

    /// <summary>
    /// Created once during static initialization, so every caller of Current gets this same
    /// instance.
    /// </summary>
    private static readonly SROptions _current = new SROptions();
    public static SROptions Current
    {
        get
        {
            return _current;
        }
    }

    public void InitUnityAds()
    {
        MiniGame.GameStart.Instance.unityAdsManager.Init();
    }

    public void ShowUnityAds()
    {
        MiniGame.GameStart.Instance.unityAdsManager.ShowRewardedVideo();
    }

    public void XiaomiInit()
    {
        MiniGame.GameStart.Instance.ca106AndroidManager.Init();
    }

    public void XiaomiSetBannerAd()
    {
        MiniGame.GameStart.Instance.ca106AndroidManager.SetBannerAd();
    }

    public void XiaomiShowBannerAd()
    {
        MiniGame.GameStart.Instance.ca106AndroidManager.ShowBannerAd();
    }

    public void XiaomiOnDestroy_BannerAd()
    {
        MiniGame.GameStart.Instance.ca106AndroidManager.OnDestroy_BannerAd();
    }
}
