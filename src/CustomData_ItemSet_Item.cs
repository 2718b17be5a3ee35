/// <summary>
/// One item entry: id, experience, prefab name and item chance.
/// </summary>
public class CustomData_ItemSet_Item {
	public int Id;
	public int Exp;
	public string Prefab;
	public int itemChance;
}
