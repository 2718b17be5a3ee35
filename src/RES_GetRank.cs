using System.Collections.Generic;

public class RES_GetRank
{
    /// <summary>
    /// Null while the player has no rank.
    /// </summary>
    public RES_GetRank_Item MyRank;
    public List<RES_GetRank_Item> TopRankList;
}
