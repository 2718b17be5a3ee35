/// <summary>
/// Saved ball start position as three float coordinates.
/// </summary>
public class GameSaveData_BallPos {
	public float x;
	public float y;
	public float z;
}
