using Helper.Core.Serializable;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 게임에 사용할 세이브 파일의 루트 입니다.
/// </summary>
public class GameSaveData_Root
{
    public int Honey;
    public int Score;
    public int LineScore;
    public int BallCount;
    /// <summary>
    /// Holds one entry per saved block.
    /// </summary>
    public List<GameSaveData_Block> Blocks;
    public GameSaveData_BallPos BallPos;
}
