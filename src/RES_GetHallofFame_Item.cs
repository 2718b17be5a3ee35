/*
 * One entry's date, rank, nickname, best score and best kill count.
 */
using System;

public class RES_GetHallofFame_Item
{
    public DateTime AchievementDate;
    public int Rank;
    public string NickName;
    public int BestScore;
    public int BestKill;
}
