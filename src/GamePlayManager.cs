/*
 * Runs the ball-and-block turn loop. Balls wait under BallStartPos; Shoot moves them to
 * BallShootPos and launches them one by one, and balls spawned mid-turn live under BallMovingPos.
 * A turn ends in EndTurn once the launch coroutine has finished and BallMovingPos is empty, and
 * EndTurn builds the next row with MakeBlockLine. Each row has six slots, built from the balance
 * entry for CurrentMakeLine and spawned from the GamePlayPoolManager pool. Timeline state goes
 * MakeBlocks, Shoot, ReturnBalls here, and that state gates SetShootPos and ReturnBall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayManager : MonoBehaviour
{    
    public Transform BallStartPos;
    public Transform BallMovingPos;
    public Transform BallShootPos;
    public Transform BearPos;
    public Animator BearAnim;

    /// <summary>
    /// Every ball spawned by MakeBall or AddPlayBall is added here. Only the setup methods clear
    /// it, and ShootTimer launches the entries present when it starts.
    /// </summary>
    public List<Ball> playBallList = new List<Ball>();
    /// <summary>
    /// Every box spawned by the MakeBox methods is appended here. The setup methods only clear the
    /// list.
    /// </summary>
    public List<Box> boxList = new List<Box>();

    /// <summary>
    /// Seconds waited after each launch in ShootTimer. For example, 30 balls at 0.1 take about 3 s
    /// to leave.
    /// </summary>
    public float shootingDelayTime = 0.1f;
    /// <summary>
    /// Passed unchanged to Ball.Shoot, both for turn launches and for balls added mid-turn.
    /// </summary>
    public float shootPower = 0.1f;

    /// <summary>
    /// False from Shoot until ShootTimer's last launch. ReturnBall will not end the turn while it
    /// is false.
    /// </summary>
    private bool isShootComplete;

    
    /// <summary>
    /// Balls still waiting to launch, shown on the arrow view. It starts at BallStartPos.childCount
    /// and drops by one per launch.
    /// </summary>
    private int shootBallCount;
    private int addBallCount;
    /// <summary>
    /// Number of the next row to build. It is the hit count of that row's blocks and picks the
    /// balance entry. MakeBlockLine increments it after each row.
    /// </summary>
    public int CurrentMakeLine = 1;

    /// <summary>
    /// Restores a saved run. It clears the balls, recentres the launcher, sets CurrentMakeLine to
    /// score and spawns ballCount balls. It then goes straight to ReadyShoot without building a
    /// row.
    /// </summary>
    public void SetFirsetBall_ForLoadGameDatas(int score, int ballCount)
    {
        // Pooled children are despawned and unparented, then i steps back because the next child
        // has shifted into index i. Other children are stopped but left in place.
        for (int i = 0; i < BallMovingPos.childCount; i++)
        {
            var ballTemp = BallMovingPos.GetChild(i);
            ballTemp.GetComponent<Ball>().Stop();
            if (PoolManager.Pools["GamePlayPoolManager"].IsSpawned(ballTemp))
            {
                PoolManager.Pools["GamePlayPoolManager"].Despawn(ballTemp);
                ballTemp.SetParent(null);
                i--;
            }
        }

        // Here every child is unparented and i always steps back, so the loop keeps taking the
        // first child until BallStartPos is empty.
        for (int i = 0; i < BallStartPos.childCount; i++)
        {
            var ballTemp = BallStartPos.GetChild(i);
            ballTemp.GetComponent<Ball>().Stop();
            if (PoolManager.Pools["GamePlayPoolManager"].IsSpawned(ballTemp))
            {
                PoolManager.Pools["GamePlayPoolManager"].Despawn(ballTemp);
            }
            ballTemp.SetParent(null);
            i--;
        }

        boxList.Clear();
        playBallList.Clear();

        // Only x is reset to 0; height and depth are kept.
        GamePlay.Instance.ballArrowView.transform.localPosition = new Vector3(0, GamePlay.Instance.ballArrowView.transform.localPosition.y, GamePlay.Instance.ballArrowView.transform.localPosition.z);
        BallStartPos.localPosition = new Vector3(0, BallStartPos.localPosition.y, BallStartPos.localPosition.z);
        BallShootPos.localPosition = new Vector3(0, BallShootPos.localPosition.y, BallShootPos.localPosition.z);
        BearPos.localPosition = new Vector3(0, BallShootPos.localPosition.y, BallShootPos.localPosition.z);

        CurrentMakeLine = score;

        // MakeBall updates the arrow count on each call; the call below sets the final count once
        // more.
        for (int i = 0; i < ballCount; i++)
        {
            MakeBall();
        }

        GamePlay.Instance.ballArrowView.SetBallCount(ballCount);
        
        Singleton<GameTimelineManager>.Instance.SetGamePlayState(GameTimelineManager.GamePlayState.ReadyShoot);
    }

    /// <summary>
    /// Starts a run, either fresh or, when result_Panel.IsRetry is 2, from the row saved in
    /// SaveMakeLine. Both paths clear balls the same way as the load path, then build a row.
    /// </summary>
    public void SetFirstBall()
    {
        for (int i = 0; i < BallMovingPos.childCount; i++)
        {
            var ballTemp = BallMovingPos.GetChild(i);
            ballTemp.GetComponent<Ball>().Stop();
            if (PoolManager.Pools["GamePlayPoolManager"].IsSpawned(ballTemp))
            {
                PoolManager.Pools["GamePlayPoolManager"].Despawn(ballTemp);
                ballTemp.SetParent(null);
                i--;
            }
        }

        for (int i = 0; i < BallStartPos.childCount; i++)
        {
            var ballTemp = BallStartPos.GetChild(i);
            ballTemp.GetComponent<Ball>().Stop();
            if (PoolManager.Pools["GamePlayPoolManager"].IsSpawned(ballTemp))
            {
                PoolManager.Pools["GamePlayPoolManager"].Despawn(ballTemp);
            }
            ballTemp.SetParent(null);
            i--;
        }

        if (Main.Instance.result_Panel.IsRetry == 2)
        {
            // Moving IsRetry off 2 sends a second call down the fresh path unless IsRetry is set
            // to 2 again.
            Main.Instance.result_Panel.IsRetry = 3;

            boxList.Clear();
            playBallList.Clear();

            GamePlay.Instance.ballArrowView.transform.localPosition = new Vector3(0, GamePlay.Instance.ballArrowView.transform.localPosition.y, GamePlay.Instance.ballArrowView.transform.localPosition.z);
            BallStartPos.localPosition = new Vector3(0, BallStartPos.localPosition.y, BallStartPos.localPosition.z);
            BallShootPos.localPosition = new Vector3(0, BallShootPos.localPosition.y, BallShootPos.localPosition.z);
            BearPos.localPosition = new Vector3(0, BallShootPos.localPosition.y, BallShootPos.localPosition.z);

            // Example: SaveMakeLine 20 gives CurrentMakeLine 19 and a score of 18, so 18 balls are
            // made and the next row built is row 19.
            CurrentMakeLine = Main.Instance.result_Panel.SaveMakeLine-1;
            Singleton<GameScoreManager>.Instance.currentScore = CurrentMakeLine-1;
            Singleton<GameScoreManager>.Instance.SetText();
            // The bound is read on each pass, but MakeBall does not change currentScore, so the
            // count stays fixed.
            for (int i = 0; i < Singleton<GameScoreManager>.Instance.currentScore; i++)
            {
                MakeBall();
            }
            
            GamePlay.Instance.ballArrowView.SetBallCount(Singleton<GameScoreManager>.Instance.currentScore);

            MakeBlockLine();
        }
        else
        {
            boxList.Clear();
            playBallList.Clear();

            GamePlay.Instance.ballArrowView.transform.localPosition = new Vector3(0, GamePlay.Instance.ballArrowView.transform.localPosition.y, GamePlay.Instance.ballArrowView.transform.localPosition.z);
            BallStartPos.localPosition = new Vector3(0, BallStartPos.localPosition.y, BallStartPos.localPosition.z);
            BallShootPos.localPosition = new Vector3(0, BallShootPos.localPosition.y, BallShootPos.localPosition.z);
            BearPos.localPosition = new Vector3(0, BallShootPos.localPosition.y, BallShootPos.localPosition.z);

            // A fresh run starts with one ball and row 1.
            MakeBall();
            GamePlay.Instance.ballArrowView.SetBallCount(1);

            CurrentMakeLine = 1;
            MakeBlockLine();
        }
    }

    /// <summary>
    /// Builds one row of six slots, then moves the board down. Every slot starts as Block, and from
    /// row 2 on one random slot becomes AddBall. Blanks, gold, double blocks and honey then each
    /// replace remaining Block slots when their chance roll passes.
    /// </summary>
    public void MakeBlockLine()
    {
        Singleton<GameTimelineManager>.Instance.SetGamePlayState(GameTimelineManager.GamePlayState.MakeBlocks);

        GameBalanceData_BoxBalance_Item tempBoxBalance = null;

        // Picks the first balance entry whose scoreCount is at least CurrentMakeLine, otherwise
        // the last entry. With scoreCount values 10, 30 and 60, row 25 gets the 30 entry and row
        // 80 gets the 60 entry.
        for (int i = 0; i < GamePlay.Instance.gameBalanceManager.boxBalance.BoxBalance.Length; i++)
        {
            var temp = GamePlay.Instance.gameBalanceManager.boxBalance.BoxBalance[i];
            if (CurrentMakeLine <= temp.scoreCount)
            {
                tempBoxBalance = temp;
                break;
            }
            else if (i == GamePlay.Instance.gameBalanceManager.boxBalance.BoxBalance.Length-1)
            {
                tempBoxBalance = temp;
            }
        }
        
        
        List<Box.Type> boxInfo = new List<Box.Type>();
        for (int i = 0; i < 6; i++)
        {
            boxInfo.Add(Box.Type.Block);
        }

        float randomTemp = 0;
        int makeCount = 0;

        // Row 1 gets no AddBall slot.
        if (CurrentMakeLine > 1)
        {
            var ran = UnityEngine.Random.Range(0, boxInfo.Count);
            boxInfo[ran] = Box.Type.AddBall;
        }

        // The float Random.Range includes both ends, so a chance of 1 always passes.
        randomTemp = UnityEngine.Random.Range(0f, 1f);
        if (randomTemp <= tempBoxBalance.blankChance)
        {
            // The integer Random.Range excludes its maximum, so blankMin 1 and blankMax 3 yield 1
            // or 2 blanks.
            makeCount = UnityEngine.Random.Range(tempBoxBalance.blankMin, tempBoxBalance.blankMax);

            // Each of up to 1000 tries picks a random slot and converts it only if it is still
            // Block, so AddBall and earlier picks are never overwritten. If fewer Block slots
            // remain than makeCount, the row simply gets fewer.
            for (int i = 0; i < 1000; i++)
            {
                if (makeCount > 0)
                {
                    var ran = UnityEngine.Random.Range(0, boxInfo.Count);
                    if (boxInfo[ran] == Box.Type.Block)
                    {
                        makeCount--;
                        boxInfo[ran] = Box.Type.None;
                    }
                }
                else
                    break;
            }
        }

        // Gold, then double, then honey run the same way on whatever Block slots are left, so
        // earlier kinds win when slots run short.
        randomTemp = UnityEngine.Random.Range(0f, 1f);
        if (randomTemp <= tempBoxBalance.goldChance)
        {
            makeCount = UnityEngine.Random.Range(tempBoxBalance.goldMin, tempBoxBalance.goldMax);

            for (int i = 0; i < 1000; i++)
            {
                if (makeCount > 0)
                {
                    var ran = UnityEngine.Random.Range(0, boxInfo.Count);
                    if (boxInfo[ran] == Box.Type.Block)
                    {
                        makeCount--;
                        boxInfo[ran] = Box.Type.Gold;
                    }
                }
                else
                    break;
            }
        }

        randomTemp = UnityEngine.Random.Range(0f, 1f);
        if (randomTemp <= tempBoxBalance.doubleChance)
        {
            makeCount = UnityEngine.Random.Range(tempBoxBalance.doubleMin, tempBoxBalance.doubleMax);

            for (int i = 0; i < 1000; i++)
            {
                if (makeCount > 0)
                {
                    var ran = UnityEngine.Random.Range(0, boxInfo.Count);
                    if (boxInfo[ran] == Box.Type.Block)
                    {
                        makeCount--;
                        boxInfo[ran] = Box.Type.Block_x2;
                    }
                }
                else
                    break;
            }
        }

        randomTemp = UnityEngine.Random.Range(0f, 1f);
        if (randomTemp <= tempBoxBalance.honeyChance)
        {
            makeCount = UnityEngine.Random.Range(tempBoxBalance.honeyMin, tempBoxBalance.honeyMax);

            for (int i = 0; i < 1000; i++)
            {
                if (makeCount > 0)
                {
                    var ran = UnityEngine.Random.Range(0, boxInfo.Count);
                    if (boxInfo[ran] == Box.Type.Block)
                    {
                        makeCount--;
                        boxInfo[ran] = Box.Type.Honey;
                    }
                }
                else
                    break;
            }
        }



        // The slot index becomes the grid column and 0 the row; these go to the int overloads,
        // which place boxes through BlockPositionSetter.SetPos. None slots spawn nothing.
        for (int i = 0; i < 6; i++)
        {
            if (boxInfo[i] == Box.Type.Block)
            {
                MakeBox_Block(CurrentMakeLine, i, 0);
            }
            else if (boxInfo[i] == Box.Type.Block_x2)
            {
                // A double block takes twice the row number in hits, for example 14 on row 7.
                MakeBox_Block(CurrentMakeLine*2, i, 0);
            }
            else if (boxInfo[i] == Box.Type.AddBall)
            {
                MakeBox_AddBall(i, 0);
            }
            else if (boxInfo[i] == Box.Type.Gold)
            {
                MakeBox_Gold(i, 0);
            }
            else if (boxInfo[i] == Box.Type.Honey)
            {
                MakeBox_Honey(i, 0);
            }
        }

        // Incremented after spawning, so each block in the next row needs one more hit.
        CurrentMakeLine++;
        GamePlay.Instance.blockPositionSetter.MoveDownLine();
    }

    /// <summary>
    /// World-position overload. It parents the box under BlockMovePos and then sets its world
    /// position, unlike the grid overloads below. Count is assigned before SetCount.
    /// </summary>
    public void MakeBox_Block(int count, float x, float y, float z)
    {
        var boxTemp = PathologicalGames.PoolManager.Pools["GamePlayPoolManager"].Spawn("Box_Block");
        boxTemp.SetParent(GamePlay.Instance.blockPositionSetter.BlockMovePos);
        boxTemp.position = new Vector3(x, y, z);

        Box box = boxTemp.GetComponent<Box>();
        box.Count = count;
        box.SetCount();
        boxList.Add(box);
    }
    public void MakeBox_Gold(float x, float y, float z)
    {
        var boxTemp = PathologicalGames.PoolManager.Pools["GamePlayPoolManager"].Spawn("Box_Gold");
        boxTemp.SetParent(GamePlay.Instance.blockPositionSetter.BlockMovePos);
        boxTemp.position = new Vector3(x, y, z);

        Box box = boxTemp.GetComponent<Box>();
        boxList.Add(box);
    }
    public void MakeBox_Honey(float x, float y, float z)
    {
        var boxTemp = PathologicalGames.PoolManager.Pools["GamePlayPoolManager"].Spawn("Box_Honey");
        boxTemp.SetParent(GamePlay.Instance.blockPositionSetter.BlockMovePos);
        boxTemp.position = new Vector3(x, y, z);

        Box box = boxTemp.GetComponent<Box>();
        // Honey boxes are given a count of 1; gold and AddBall boxes get no count here.
        box.Count = 1;
        boxList.Add(box);
    }
    public void MakeBox_AddBall(float x, float y, float z)
    {
        var boxTemp = PathologicalGames.PoolManager.Pools["GamePlayPoolManager"].Spawn("Box_AddBall");
        boxTemp.SetParent(GamePlay.Instance.blockPositionSetter.BlockMovePos);
        boxTemp.position = new Vector3(x, y, z);

        Box box = boxTemp.GetComponent<Box>();
        boxList.Add(box);
    }

    /// <summary>
    /// Grid overload. BlockPositionSetter.SetPos places the box from its column and row indices.
    /// </summary>
    public void MakeBox_Block(int count, int posX, int posY)
    {
        var boxTemp = PathologicalGames.PoolManager.Pools["GamePlayPoolManager"].Spawn("Box_Block");
        GamePlay.Instance.blockPositionSetter.SetPos(boxTemp, posX, posY);

        Box box = boxTemp.GetComponent<Box>();
        box.Count = count;
        box.SetCount();
        boxList.Add(box);
    }
    public void MakeBox_Gold(int posX, int posY)
    {
        var boxTemp = PathologicalGames.PoolManager.Pools["GamePlayPoolManager"].Spawn("Box_Gold");
        GamePlay.Instance.blockPositionSetter.SetPos(boxTemp, posX, posY);

        Box box = boxTemp.GetComponent<Box>();
        boxList.Add(box);
    }
    public void MakeBox_Honey(int posX, int posY)
    {
        var boxTemp = PathologicalGames.PoolManager.Pools["GamePlayPoolManager"].Spawn("Box_Honey");
        GamePlay.Instance.blockPositionSetter.SetPos(boxTemp, posX, posY);

        Box box = boxTemp.GetComponent<Box>();
        box.Count = 1;
        boxList.Add(box);
    }
    public void MakeBox_AddBall(int posX, int posY)
    {
        var boxTemp = PathologicalGames.PoolManager.Pools["GamePlayPoolManager"].Spawn("Box_AddBall");
        GamePlay.Instance.blockPositionSetter.SetPos(boxTemp, posX, posY);

        Box box = boxTemp.GetComponent<Box>();
        boxList.Add(box);
    }

    /// <summary>
    /// Spawns a waiting ball at BallStartPos's origin with unit scale, then sets the arrow count to
    /// the list size.
    /// </summary>
    public void MakeBall()
    {
        var ballTemp = PathologicalGames.PoolManager.Pools["GamePlayPoolManager"].Spawn("PlayBall");
        ballTemp.SetParent(BallStartPos);
        ballTemp.localPosition = Vector3.zero;
        ballTemp.localScale = new Vector3(1f, 1f, 1f);

        playBallList.Add(ballTemp.GetComponent<Ball>());

        GamePlay.Instance.ballArrowView.SetBallCount(playBallList.Count);
    }

    /// <summary>
    /// Starts a turn. The waiting balls move to BallShootPos, placed where BallStartPos is, so
    /// SetShootPos can move BallStartPos without dragging balls that are still waiting to launch.
    /// </summary>
    public void Shoot(Vector3 dir)
    {
        GamePlay.Instance.tutorialManager.CheckTutorial();

        isShootComplete = false;
        // Counted before reparenting, so it matches the balls waiting under BallStartPos.
        shootBallCount = BallStartPos.childCount;
        Singleton<GameTimelineManager>.Instance.SetGamePlayState(GameTimelineManager.GamePlayState.Shoot);

        BallShootPos.position = BallStartPos.position;
        for (int i = 0; i < playBallList.Count; i++)
        {
            playBallList[i].transform.SetParent(BallShootPos);
        }

        BearAnim.Play("Shoot");
        // Started by name, so the same string can stop it with StopCoroutine.
        StartCoroutine("ShootTimer", dir);
    }

    /// <summary>
    /// Launches one ball every shootingDelayTime. isShootComplete is set only after the last
    /// launch, so returning balls cannot end the turn while others are still waiting. Balls added
    /// during the launches are already moving and are not launched again.
    /// </summary>
    private IEnumerator ShootTimer(Vector3 dir)
    {
        for (int i = 0, count = playBallList.Count; i < count; i++)
        {
            var b = playBallList[i];
            b.Shoot(dir, shootPower);
            shootBallCount--;
            GamePlay.Instance.ballArrowView.SetBallCount(shootBallCount);

            yield return new WaitForSeconds(shootingDelayTime);
        }

        isShootComplete = true;
        // Every ball may already be back from the final wait, with no ReturnBall left to end the
        // turn.
        if (BallMovingPos.childCount <= 0)
        {
            EndTurn();
        }

        GamePlay.Instance.button_SpeedUp.CheckTimer();
    }

    /// <summary>
    /// Moves the arrow and BallStartPos to pos and tweens the bear's x there over 0.5 s, but only
    /// during Shoot. Once ReturnBall has switched to ReturnBalls, calls are ignored.
    /// </summary>
    public void SetShootPos(Vector3 pos)
    {
        if (Singleton<GameTimelineManager>.Instance.rxPropertyGamePlayState.Value == GameTimelineManager.GamePlayState.Shoot)
        {
            GamePlay.Instance.ballArrowView.transform.position = pos;
            BallStartPos.position = pos;
            BearPos.DOMoveX(BallStartPos.position.x, 0.5f);
        }
        
    }

    /// <summary>
    /// The first call in a turn switches Shoot to ReturnBalls. The turn ends only when ShootTimer
    /// has finished launching and BallMovingPos has no children, so calls before that just return.
    /// </summary>
    public void ReturnBall()
    {
        if (Singleton<GameTimelineManager>.Instance.rxPropertyGamePlayState.Value == GameTimelineManager.GamePlayState.Shoot)
        {
            Singleton<GameTimelineManager>.Instance.SetGamePlayState(GameTimelineManager.GamePlayState.ReturnBalls);
        }

        if (isShootComplete && BallMovingPos.childCount <= 0)
        {
            EndTurn();
        }
    }

    /// <summary>
    /// Aligns BallShootPos with the new start point and shows the count of balls under
    /// BallStartPos. It then resets addBallCount and builds the next row.
    /// </summary>
    private void EndTurn()
    {
        BallShootPos.position = BallStartPos.position;
        GamePlay.Instance.ballArrowView.SetBallCount(BallStartPos.childCount);

        addBallCount = 0;

        MakeBlockLine();
    }

    /// <summary>
    /// Spawns an extra ball at startWorldPos under BallMovingPos, so it counts as in flight and
    /// must come back before the turn can end. The ball is then launched.
    /// </summary>
    public void AddPlayBall(Vector3 startWorldPos)
    {
        var ballTemp = PathologicalGames.PoolManager.Pools["GamePlayPoolManager"].Spawn("PlayBall");
        ballTemp.SetParent(BallMovingPos);
        ballTemp.position = startWorldPos;
        ballTemp.localScale = new Vector3(1f, 1f, 1f);

        playBallList.Add(ballTemp.GetComponent<Ball>());

        // Rotates straight up about z by -60 to 60 degrees; for example, 30 gives about (-0.5,
        // 0.87), up and to the left.
        var angle = UnityEngine.Random.Range(-60f, 60f);
        Vector3 dir = Vector3.up;
        dir = Quaternion.Euler(0, 0, angle) * dir;

        ballTemp.GetComponent<Ball>().Shoot(dir, shootPower);
    }
}
