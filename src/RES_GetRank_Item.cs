/// <summary>
/// A data holder pairing a rank and best score with a nickname.
/// </summary>
public class RES_GetRank_Item
{
    public int Rank;
    public int BestScore;
    public string NickName;
}
