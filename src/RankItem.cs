/*
 * One cell view shared by both leaderboard lists. SetRank shows the Rank group with name, rank and
 * score; SetFrame shows the Frame group with week, rank, name and score. Because scrollers recycle
 * cells, each setter switches every text on or off rather than only the ones it fills.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class RankItem : EnhancedScrollerCellView
{
    public GameObject Rank;
    public Text Text_nickName;
    public Text Text_rank;
    public Text Text_score;

    public GameObject Frame;
    public Text Text_week;
    public Text Var_Rank;
    public Text Var_UserID;
    public Text Var_Score;
    public Text Var_Kill;

    /// <summary>
    /// Turns off all hall-of-fame texts so a recycled cell shows none of them.
    /// </summary>
    public void SetRank(string nickName, string rank, string score)
    {
        Rank.SetActive(true);
        Frame.SetActive(false);

        Text_nickName.gameObject.SetActive(true);
        Text_rank.gameObject.SetActive(true);
        Text_score.gameObject.SetActive(true);
        Text_week.gameObject.SetActive(false);

        Var_Rank.gameObject.SetActive(false);
        Var_UserID.gameObject.SetActive(false);
        Var_Score.gameObject.SetActive(false);
        Var_Kill.gameObject.SetActive(false);

        Text_nickName.text = nickName;
        Text_rank.text = rank;
        Text_score.text = score;
    }

    /// <summary>
    /// Turns off the three ranking texts so a recycled cell doesn't keep them.
    /// </summary>
    public void SetFrame(string week, string rank, string nickName, string score, string kill)
    {
        Rank.SetActive(false);
        Frame.SetActive(true);

        Text_nickName.gameObject.SetActive(false);
        Text_rank.gameObject.SetActive(false);
        Text_score.gameObject.SetActive(false);
        Text_week.gameObject.SetActive(true);

        Var_Rank.gameObject.SetActive(true);
        Var_UserID.gameObject.SetActive(true);
        Var_Score.gameObject.SetActive(true);
        Var_Kill.gameObject.SetActive(false);

        Text_week.text = week;
        Var_Rank.text = rank;
        Var_UserID.text = nickName;
        Var_Score.text = score;
        Var_Kill.text = kill;
    }

}
