/*
 * Bridges to a Java ads manager on Android. Awake fetches the current Unity activity and creates
 * the Java object, and the public methods forward init and banner calls to it by method name. On
 * other platforms Awake creates nothing, so both fields stay null.
 */
using UnityEngine;

public class CA106AndroidManager : MonoBehaviour
{
	private AndroidJavaObject mXiaomiAdsManager;
	
	private AndroidJavaObject curActivity;

	
	#region Unity Life Circle Method

	private void Awake()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			mXiaomiAdsManager = new AndroidJavaObject("com.dorteria106.game026.adslib.XiaomiAdsManager");
		}
	}
	#endregion
	
	public void Init()
	{
		Debug.Log("CA106AndroidManager / Init()");
		// Passes the activity obtained in Awake. This must run after Awake on Android; off Android
		// the Java object is null, so any call throws.
		mXiaomiAdsManager.Call("Init", curActivity);
	}
	
	public void SetBannerAd()
	{
		Debug.Log("CA106AndroidManager / SetBannerAd()");
		mXiaomiAdsManager.Call("SetBannerAd");
	}

	public void ShowBannerAd ()
	{
		Debug.Log("CA106AndroidManager / ShowBannerAd()");
		mXiaomiAdsManager.Call("ShowBannerAd");
	}
	
	public void OnDestroy_BannerAd()
	{
		Debug.Log("CA106AndroidManager / OnDestroy_BannerAd()");
		mXiaomiAdsManager.Call("OnDestroy_BannerAd");
	}
}
