/*
 * Holds the in-game gold reward list, read from balance JSON as strings.
 */
using UnityEngine;

public class BalanceData_InGameRewardGold
{
	public string[] count;
}
