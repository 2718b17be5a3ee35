/*
 * Holds three dash values, all kept as unparsed strings.
 */
using UnityEngine;

public class CharacterBalanceData_Dash {
	public string DashSpeed;
	public string DashGauge_Down;
	public string DashOverHitTime;
}
