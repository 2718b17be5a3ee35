/*
 * Plain record of base character values, each kept as a string, so callers must parse any number
 * before using it.
 */
using UnityEngine;

public class CharacterBalanceData_CharacterBase_Item {
	public string Grade;
	public string OutGameMaxLv;
	public string InGameMaxLv;
	public string InLvExp1;
	public string InLvExp2;
	public string InLvExp3;
	public string MOV_Start;
	public string MOV_Acceleration;
	public string View_Range;
	public string Attack_Angle;
	public string Attack_Range;
	public string Move_Delay;
	public string Attack_Push;
	public string PrefabName;
	public string BuyGold;
}
