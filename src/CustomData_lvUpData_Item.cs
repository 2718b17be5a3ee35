/*
 * One level-up entry: id, scale and the NextExp value.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class CustomData_lvUpData_Item {
	public int Id;
	public float Scale;
	public int NextExp;
}
