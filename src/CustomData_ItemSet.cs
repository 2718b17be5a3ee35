/// <summary>
/// Holds the array of item set entries.
/// </summary>
public class CustomData_ItemSet {
	public CustomData_ItemSet_Item[] itemSet;
}
