/// <summary>
/// Holds the array of box balance entries.
/// </summary>
public class GameBalanceData_BoxBalance {
    public GameBalanceData_BoxBalance_Item[] BoxBalance;
}
