/*
 * Plain record of one character status row: a level, then a _Base, _LvUp and _MaxLv string for
 * each stat, plus LvUpGpld and GetUserLvExp. Every value is a string, so callers must parse it
 * before doing arithmetic.
 */
using UnityEngine;

public class CharacterBalanceData_CharacterStatus_Item {
	public string Lv;
	public string ATK_Base;
	public string ATK_LvUp;
	public string ATK_MaxLv;
	public string DEF_Base;
	public string DEF_LvUp;
	public string DEF_MaxLv;
	public string HP_Base;
	public string HP_LvUp;
	public string HP_MaxLv;
	public string MOV_Base;
	public string MOV_LvUp;
	public string MOV_MaxLv;
	public string SPIN_Base;
	public string SPIN_LvUp;
	public string SPIN_MaxLv;
	public string Attack_Delay_Base;
	public string Attack_Delay_LvUp;
	public string Attack_Delay_MaxLv;
	public string DashGauge_Base;
	public string DashGauge_LvUp;
	public string DashGauge_MaxLv;
	public string DashRecovery_Base;
	public string DashRecovery_LvUp;
	public string DashRecovery_MaxLv;
	public string LvUpGpld;
	public string GetUserLvExp;
}
