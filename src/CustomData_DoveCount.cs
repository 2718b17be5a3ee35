/*
 * Holds a string array of count values.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class CustomData_DoveCount {
	public string[] count;
}
