/*
 * Singleton that holds the custom balance data objects and two ad flags. GetGameBalanceData reads
 * "Ads_Banner" and "Ads_Interstitial" from the balance data manager as integers. "0" gives false
 * and any other integer gives true, while text that is not a number makes the parse throw.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CustomGameBalanceData : Singleton<CustomGameBalanceData> {
	
		
	public CustomData_ItemSet customData_ItemSet;
	public CustomData_lvUpData customData_lvUpData;
	public CustomData_DoveCount doveCount;
	public CustomData_DoveSize doveSize;

	public ObscuredBool Ads_Banner = false;
	public ObscuredBool Ads_Interstitial = false;

	protected CustomGameBalanceData() {}
	
	public void Reset() {
		
	}

	public void GetGameBalanceData() {
		Ads_Banner = Convert.ToBoolean(int.Parse(Singleton<BalanceDataManager>.Instance.GetData("Ads_Banner")));
		Ads_Interstitial = Convert.ToBoolean(int.Parse(Singleton<BalanceDataManager>.Instance.GetData("Ads_Interstitial")));
	}
	
}
