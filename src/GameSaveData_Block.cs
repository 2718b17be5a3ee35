/// <summary>
/// One saved box: its world position, box type and count.
/// </summary>
public class GameSaveData_Block {
	public float x;
	public float y;
	public float z;
	public Box.Type type;
	public int count;
}
