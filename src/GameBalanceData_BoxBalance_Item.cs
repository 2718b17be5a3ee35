/// <summary>
/// One box balance entry: a score count, plus a chance, minimum and maximum for each of blank,
/// gold, double and honey.
/// </summary>
public class GameBalanceData_BoxBalance_Item {
    public int scoreCount;
    public float blankChance;
    public int blankMin;
    public int blankMax;
    public float goldChance;
    public int goldMin;
    public int goldMax;
    public float doubleChance;
    public int doubleMin;
    public int doubleMax;
    public float honeyChance;
    public int honeyMin;
    public int honeyMax;
}
