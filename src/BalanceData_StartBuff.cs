/*
 * Holds the starting shield and speed-up values from the StartBuff balance entry.
 */
using UnityEngine;

public class BalanceData_StartBuff
{
	public double Shield;
	public float SpeedUp;
}
