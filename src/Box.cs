/*
 * A pooled board cell that acts as a numbered block, a gold pickup, an extra-ball pickup or a
 * honey block, reacting to ball hits through Check. OnEnable resets the spin state and picks a
 * random spinner sprite from the balance item list. Block hits count down, recolor the box through
 * SetColor, speed up the spinner, and despawn the box at zero. The spinner's per-frame
 * subscription feeds spun degrees and full turns to the score manager and slows itself to a stop.
 * IsCheck marks a box as already consumed, so later hits do nothing until the box is enabled
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using TMPro;
using MiniGame;
using PathologicalGames;

public class Box : MonoBehaviour
{
    public enum Type
    {
		None,
		Block,
		Block_x2,
		Gold,
		AddBall,
		Honey,
    }
    public Type CurrentType = Type.Block;
	public float maxSpinnerSpeed = 1f;
    public float currentSpinnerSpeed = 0;
	public float addSpinnerSpeed = 1f;
	public float subSpinnerSpeed = 0.1f;
	public int Count;
    public TextMeshPro CountText;
	public SpriteRenderer boxImage;
	public Transform Spinner;
	public Sprite[] SpinnerImgs;
    /// <summary>
    /// Degrees turned since the last full turn that was scored.
    /// </summary>
    private float rotateChecker = 0;
	/// <summary>
	/// True once the box has been consumed or removed; Check ignores all hits after that.
	/// </summary>
	private bool IsCheck = false;
	/// <summary>
	/// The current per-frame spin subscription; it is disposed and replaced before each new one, so
	/// only one runs at a time.
	/// </summary>
	private IDisposable spinDispose = Disposable.Empty;

    public void OnEnable()
    {
		// Pooled boxes are reused, so the consumed flag and the spin state are reset on each
		// enable.
		IsCheck = false;

		if (Spinner != null)
		{
			currentSpinnerSpeed = 0;
			spinDispose.Dispose();
			spinDispose = Disposable.Empty;
            rotateChecker = 0;
			// Spin tuning comes from the balance manager and overrides the inspector values.
			addSpinnerSpeed = GamePlay.Instance.gameBalanceManager.balanceSpin.SpinUp;
			maxSpinnerSpeed = GamePlay.Instance.gameBalanceManager.balanceSpin.SpinUpMax;
			subSpinnerSpeed = GamePlay.Instance.gameBalanceManager.balanceSpin.SpinDown;

            //随机显示螺旋
            PData_Item item = GamePlay.Instance.gameBalanceManager.itemList[UnityEngine.Random.Range(0, GamePlay.Instance.gameBalanceManager.itemList.Count)];
            // The last two digits of ItemID select the spinner sprite.
            Spinner.GetComponent<SpriteRenderer>().sprite = SpinnerImgs[item.ItemID%100];

            // Text turns black for 0, 1, 3, 5 and 6 and white for 2, 4, 7, 8 and 9; any other
            // remainder leaves the color as it was.
            if (item.ItemID%100==0)
            {
                CountText.color = new Color32(0, 0, 0, 255);
            }
            if (item.ItemID % 100 == 1)
            {
                CountText.color = new Color32(0, 0, 0, 255);
            }
            if (item.ItemID % 100 == 2)
            {
                CountText.color = new Color32(255, 255, 255, 255);
            }
            if (item.ItemID % 100 == 3)
            {
                CountText.color = new Color32(0, 0, 0, 255);
            }
            if (item.ItemID % 100 == 4)
            {
                CountText.color = new Color32(255, 255, 255, 255);
            }
            if (item.ItemID % 100 == 5)
            {
                CountText.color = new Color32(0, 0, 0, 255);
            }
            if (item.ItemID % 100 == 6)
            {
                CountText.color = new Color32(0, 0, 0, 255);
            }
            if (item.ItemID % 100 == 7)
            {
                CountText.color = new Color32(255, 255, 255, 255);
            }
            if (item.ItemID % 100 == 8)
            {
                CountText.color = new Color32(255, 255, 255, 255);
            }
            if (item.ItemID % 100 == 9)
            {
                CountText.color = new Color32(255, 255, 255, 255);
            }
            
        }
	}
	
    public void OnDisable()
    {
		currentSpinnerSpeed = 0;
		spinDispose.Dispose();
		spinDispose = Disposable.Empty;
		rotateChecker = 0;
	}
	
	private void SpinSpinner()
	{
		if (Spinner != null)
		{
			// Each hit adds addSpinnerSpeed, capped at maxSpinnerSpeed, then restarts the
			// per-frame loop at the new speed.
			currentSpinnerSpeed += addSpinnerSpeed;
			if (maxSpinnerSpeed < currentSpinnerSpeed)
			{
				currentSpinnerSpeed = maxSpinnerSpeed;
			}
			spinDispose.Dispose();
			spinDispose = Disposable.Empty;
			spinDispose = Observable.EveryUpdate().Subscribe(_ =>
			{
				// Speed is in degrees per second; the negative z turns the spinner clockwise.
				Spinner.Rotate(new Vector3(0,0,  - currentSpinnerSpeed * Time.deltaTime), Space.Self);
				Singleton<GameScoreManager>.Instance.AddSpin(currentSpinnerSpeed * Time.deltaTime);
                rotateChecker += currentSpinnerSpeed * Time.deltaTime;
                // Example: at 720 degrees per second, a 0.5 s frame adds 360 degrees, which
                // completes one full turn and awards one score; any remainder carries over.
                if (rotateChecker >= 360)
                {
                    rotateChecker -= 360;
					Singleton<GameScoreManager>.Instance.AddScore();
				}
				
				// 自動減速
				currentSpinnerSpeed -= subSpinnerSpeed * Time.deltaTime;
				// Deceleration is subSpinnerSpeed per second; once the speed drops below zero it
				// is clamped to zero and the loop disposes itself.
				if (currentSpinnerSpeed < 0)
				{
					currentSpinnerSpeed = 0;
					spinDispose.Dispose();
					spinDispose = Disposable.Empty;
				}

			});
		}
	}

	public void SetColor()
	{
		// Six semi-transparent colors (alpha 64), ordered from the lowest count band to the
		// highest.
		List<Color> colors = new List<Color>();
		colors.Add(new Color32(245, 181, 46, 64));
		colors.Add(new Color32(129, 197, 64, 64));
		colors.Add(new Color32(234, 34, 94, 64));
		colors.Add(new Color32(194, 34, 134, 64));
		colors.Add(new Color32(22, 116, 188, 64));
		colors.Add(new Color32(0, 163, 150, 64));

		// colorCount holds ascending thresholds as strings; a Count above the last threshold gets
		// the final color.
		if (int.Parse(GamePlay.Instance.gameBalanceManager.colorCount[GamePlay.Instance.gameBalanceManager.colorCount.Length - 1]) < Count)
		{
			boxImage.color = colors[5];
		}
		else if (Count == 1)
		{
			boxImage.color = colors[0];
		}
		else
		{
			int lowerCount = 1;
			int upperCount = 1;
			int fromIndex = 0;
			int toIndex = 0;

			// Finds the first threshold at or above Count and blends between that band's two
			// colors. Example: with thresholds 5, 10 and 20 and Count 7, the loop stops at i 1
			// with lower 5 and upper 10, so the color is 40% of the way from colors[0] to
			// colors[1].
			for (int i = 0; i < GamePlay.Instance.gameBalanceManager.colorCount.Length; i++)
			{
				if (Count <= int.Parse(GamePlay.Instance.gameBalanceManager.colorCount[i]))
				{
					// Counts up to the first threshold use colors[0] alone, because from and to
					// are the same.
					if (i == 0)
					{
						lowerCount = 1;
						upperCount = int.Parse(GamePlay.Instance.gameBalanceManager.colorCount[i]);
						fromIndex = 0;
						toIndex = 0;
					}
					else if (i > 0)
					{
						lowerCount = int.Parse(GamePlay.Instance.gameBalanceManager.colorCount[i - 1]);
						upperCount = int.Parse(GamePlay.Instance.gameBalanceManager.colorCount[i]);
						fromIndex = i - 1;
						toIndex = i;
					}
					break;
                }
			}

            boxImage.color = Color.Lerp(colors[fromIndex], colors[toIndex], (float)(Count - lowerCount) / (upperCount - lowerCount));
		}
	}

	public void Remove()
	{
		// Set before despawning, so any later hit on this instance is ignored.
		IsCheck = true;
		if (PoolManager.Pools["GamePlayPoolManager"].IsSpawned(transform))
			PoolManager.Pools["GamePlayPoolManager"].Despawn(transform);
	}

	public void Check()
	{
		if (!IsCheck)
		{
			// Block: each hit lowers Count by one, and the sound and spin run on every hit,
			// including the one that destroys it.
			if (CurrentType == Type.Block)
			{
				Count--;
				SetCount();
				if (Count <= 0)
				{
					IsCheck = true;
					if (PoolManager.Pools["GamePlayPoolManager"].IsSpawned(transform))
						PoolManager.Pools["GamePlayPoolManager"].Despawn(transform);
					GamePlay.Instance.gameEffectManager.Play_fx_Box_Crash(transform.position);
				}
				Singleton<GameSoundManager>.Instance.Play_Crash();
				SpinSpinner();
			}
            else if (CurrentType == Type.Gold)
			{
				// Gold: one hit grants gold and a coin, then despawns the box.
				IsCheck = true;
				Singleton<GameScoreManager>.Instance.AddGold();
				GamePlay.Instance.gameLocalDataManager.AddCoin();
				if (PoolManager.Pools["GamePlayPoolManager"].IsSpawned(transform))
					PoolManager.Pools["GamePlayPoolManager"].Despawn(transform);
				Singleton<GameSoundManager>.Instance.Play_Get();
            }
            else if (CurrentType == Type.AddBall)
			{
				// AddBall: one hit adds a play ball at this position, then despawns the box.
				IsCheck = true;
				GamePlay.Instance.gamePlayManager.AddPlayBall(transform.position);
				if (PoolManager.Pools["GamePlayPoolManager"].IsSpawned(transform))
					PoolManager.Pools["GamePlayPoolManager"].Despawn(transform);
				Singleton<GameSoundManager>.Instance.Play_Get();
            }
            else if (CurrentType == Type.Honey)
			{
				// Honey counts down like a block but neither recolors nor spins; at zero it awards
				// honey and plays an effect that flies toward HoneyPos.
				Count--;
				SetCount();
				if (Count <= 0)
				{
					IsCheck = true;
					Singleton<GameScoreManager>.Instance.AddHoney();
                    if (PoolManager.Pools["GamePlayPoolManager"].IsSpawned(transform))
                        PoolManager.Pools["GamePlayPoolManager"].Despawn(transform);
					GamePlay.Instance.gameEffectManager.Play_fx_Box_Crash(transform.position);
					GamePlay.Instance.gameEffectManager.Play_fx_GetHoney(transform.position, GamePlay.Instance.HoneyPos.position);
				}
                Singleton<GameSoundManager>.Instance.Play_Crash();
            }
        }
	}

	public void SetCount()
	{
		CountText.text = Count.ToString();
		// Only plain blocks change color with their count.
		if (CurrentType == Type.Block)
		{
			SetColor();
		}
	}
}
