/// <summary>
/// Object wrapping the ResultCoinBox string array as its single field.
/// </summary>
public class GameBalanceData_ResultCoinBox {
    public string[] ResultCoinBox;
}
