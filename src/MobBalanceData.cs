/*
 * Mob balance record with typed fields rather than strings; Attack_Delay is the only double.
 */
using UnityEngine;

public class MobBalanceData {
	public int CountMin;
	public int CountMax;
	public float View_Range;
	public int Attack_Angle;
	public float Attack_Range;
	public double Attack_Delay;
	public float Move_Delay;
	public float Attack_Push;
	public int ATK_Base;
	public int DEF_Base;
	public int HP_Base;
	public float MOV_Base;
	public int SPIN_Base;
	public int GetExp;
	public string PrefabName;
}
