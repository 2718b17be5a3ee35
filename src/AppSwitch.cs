/*
 * Holds the fixed app ID, which selects the ad unit and game IDs and names the local save file,
 * for example LocalData_39.es for the Android value.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AppSwitch : Singleton<AppSwitch>
{

	public enum AppIDType
	{
		MiniGame_20_Android = 39,
        MiniGame_20_iOS = 40,
	};

	public readonly ObscuredInt AppID = (int)AppIDType.MiniGame_20_Android;

    //==================================================================================

    protected AppSwitch() { }

}
