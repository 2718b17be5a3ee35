/*
 * Map item record: prefab name, Get_Point and HP_Heal values.
 */
using UnityEngine;

public class ItemBalanceData_MapItem {
	public string PrefabName;
	public int Get_Point;
	public int HP_Heal;
}
