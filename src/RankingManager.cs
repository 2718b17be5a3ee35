/*
 * Holds the latest ranking response, shared with Main_Rank_Panel, which reads it when rebuilding
 * its list. GetRanking loads it from the server when connected, or from the RankJSON cache when
 * offline, then opens the panel.
 */
using UnityEngine;
using JsonFx.Json;
using DefineType;

// Ranking

public class RankingManager : Singleton<RankingManager>
{

    public RES_GetRank rankData;

    protected RankingManager()
    {
    }

    /// <summary>
    /// Offline with no cache, nothing is loaded or shown. Opening the panel runs Show_Rank, which
    /// fetches or parses again itself whenever its list is still empty.
    /// </summary>
    public void GetRanking()
    {
        if (Singleton<IRVManager>.Instance.IsConnected() == true)
        {
            Protocol_GetRank.Request(Protocol_GetRank_Complete);
        }
        else
        {
            string rankJsonStr = Singleton<LocalDataManager>.Instance.GetData("RankJSON");

            if (rankJsonStr != null)
            {
                RES_GetRank rankData = JsonReader.Deserialize<RES_GetRank>(rankJsonStr);
                this.rankData = rankData;

                Main.Instance.main_Rank_Panel.Show();
                Main.Instance.button_Rank.OnEnable();
            }
        }
    }

    /// <summary>
    /// Caches the raw JSON under RankJSON before parsing, the same key the panel reads offline.
    /// </summary>
    public void Protocol_GetRank_Complete(DefineType.ResponseCode rCode, string rDataStr)
    {
        if (rCode == ResponseCode.Success)
        {
            Singleton<LocalDataManager>.Instance.SetData("RankJSON", rDataStr);

            RES_GetRank rData = JsonReader.Deserialize<RES_GetRank>(rDataStr);

            this.rankData = rData;

            Main.Instance.main_Rank_Panel.Show();
            Main.Instance.button_Rank.OnEnable();
        }
        else if (rCode == ResponseCode.Fail)
        {
        }
    }

    /// <summary>
    /// Edits only an already loaded response, creating MyRank when the player had none; the panel
    /// shows the change on its next SetList_Rank.
    /// </summary>
    public void SetMyRank(int rank, int score, string nickName)
    {
        if (rankData != null)
        {
            if (rankData.MyRank != null)
            {
                rankData.MyRank.Rank = rank;
                rankData.MyRank.BestScore = score;
                rankData.MyRank.NickName = nickName;
            }
            else
            {
                rankData.MyRank = new RES_GetRank_Item();
                rankData.MyRank.Rank = rank;
                rankData.MyRank.BestScore = score;
                rankData.MyRank.NickName = nickName;
            }
        }
    }

}
