/*
 * Places blocks on a grid measured from TopAnchor but keeps them under BlockMovePos, so moving
 * that one container shifts every block together. MoveDownLine drops the container by one cell.
 * When the drop completes, it restores normal time scale and saves, then either returns to aiming
 * or ends the game, depending on the game-over line.
 */
using UnityEngine;
using DG.Tweening;

public class BlockPositionSetter : MonoBehaviour
{
	public Transform Top;
	public Transform Left;
	public Transform Right;
	public Transform TopAnchor;
	public Transform BlockMovePos;

	public Transform GameOverLine;

	public void SetPos(Transform tr, int x, int y)
	{
		// Setting the parent to TopAnchor first lets the grid position be set in its local space;
		// moving the block under BlockMovePos keeps that world position, because SetParent
		// preserves it by default.
		tr.SetParent(TopAnchor);
		tr.localScale = new Vector3(1.46f, 1.46f, 1f);
		tr.localPosition = GetPos(x, y);
		tr.SetParent(BlockMovePos);
	}

	private Vector3 GetPos(int x, int y)
	{
		// Cells are 1.096 apart: x 0 gives -2.74 and x 5 gives 2.74, and y 0 sits at -1.
		return new Vector3(-2.74f + x * 1.096f, -1 + y * 1.096f, 0);
	}

	public void MoveDownLine()
	{
        Singleton<GameSoundManager>.Instance.Play_Down();
		Singleton<GameTimelineManager>.Instance.SetGamePlayState(GameTimelineManager.GamePlayState.MoveBlocks);
		BlockMovePos.DOLocalMoveY(BlockMovePos.localPosition.y - 1.096f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
		{
			// Undoes any speed-up from the speed-up button before saving and choosing the next
			// state.
			Time.timeScale = 1f;
			GamePlay.Instance.button_SpeedUp.OnDisable();
			GamePlay.Instance.gameLocalDataManager.SaveGameDatas();
			if (!GamePlay.Instance.gameOverLine.IsOver)
			{
				GamePlay.Instance.gameLocalDataManager.SaveLocalData();
				Singleton<GameTimelineManager>.Instance.SetGamePlayState(GameTimelineManager.GamePlayState.ReadyShoot);
			}
			else
			{
				GamePlay.Instance.gameClearManager.GameOver();
            }
        });
	}
}
