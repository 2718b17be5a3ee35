/*
 * Holds the array of level-up entries.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class CustomData_lvUpData {
	public CustomData_lvUpData_Item[] lvUpData;
}
