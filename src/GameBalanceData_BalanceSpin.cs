/// <summary>
/// Holds three float spin values: SpinUp, SpinUpMax and SpinDown.
/// </summary>
public class GameBalanceData_BalanceSpin {
    public float SpinUp;
    public float SpinUpMax;
    public float SpinDown;
}
