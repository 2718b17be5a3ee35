/*
 * Shows the aiming guide while the player drags. It has a start marker and a row of pooled guide
 * balls whose spacing and size grow with drag distance, and it rotates so that transform.up points
 * along the drag. ShowBall begins an aim, DragBall updates it on each drag step, and HideBall ends
 * it, firing a shot only if the guide was visible. The active state of BallArrow doubles as the
 * flag that the current drag is a valid aim.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using TMPro;

public class BallArrowView : MonoBehaviour
{
	public GameObject BallArrow;
	public GameObject StartPoint;
	public TextMeshPro BallCountText;

	public int guideBallCount;

	public List<Transform> guideBallList = new List<Transform>();

	/// <summary>
	/// lineDistanceMin is both the base spacing between guide balls and the smallest ball scale;
	/// spacing is capped at lineDistanceMax.
	/// </summary>
	public float lineDistanceMin;
	public float lineDistanceMax;
	public float sensitivityUpDown;

	/// <summary>
	/// A drag whose direction y is at or below minDirY counts as cancelled and clears the guide.
	/// </summary>
	public float minDirY;
    public float defaultY;

	public void ShowBall(Vector3 startPos)
	{
        //初始化 
        ClearGuideBallList();

		//預先生成導引球
		ShowGuideBallList();


			// The marker is placed only when it was hidden, so a repeated ShowBall keeps the first
			// start position.
			if (StartPoint.activeSelf == false)
			{
				StartPoint.SetActive(true);
				StartPoint.transform.position = startPos;
			}
	}

	public void DragBall(float distance, Vector3 dir)
	{
		// A zero drag, or one aimed too low, hides BallArrow, which also makes HideBall skip the
		// shot.
		if (distance > 0 && dir.y > minDirY)
		{
			//預先生成導引球
			ShowGuideBallList();

			for (int i = 0; i < guideBallList.Count; i++)
			{
				Transform guideBall = guideBallList[i];

				float yy = lineDistanceMin;

				yy += distance * sensitivityUpDown;
				if (yy > lineDistanceMax)
					yy = lineDistanceMax;

				// Example: min 0.3, max 1, sensitivityUpDown 0.01 and distance 50 give spacing 0.8
				// and scale 0.3 + 0.7 * 0.8 = 0.86, and ball i then sits at 0.8 * i + defaultY.
				float scale = lineDistanceMin + (1 - lineDistanceMin) * (1 / lineDistanceMax * yy);
				yy = yy * i + defaultY;

				guideBall.localPosition = new Vector3(0, yy + transform.localPosition.y, 0);
				guideBall.localScale = new Vector3(scale, scale, 1);

				//轉方向
				transform.eulerAngles = new Vector3(0, 0, AngleBetweenVector2(Vector3.zero, dir) - 90);
			}
		}
		else
		{
			ClearGuideBallList();
		}
	}

    // 第一個vector2為依據向量
    // 第二個vector2
    // 回傳角度差(-180~180)
    private float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        Vector2 diference = vec2 - vec1;
        // Vector2.Angle is unsigned (0 to 180), so the sign comes from whether vec2 lies below
        // vec1; e.g. (0,-1) from the origin gives 90 * -1 = -90.
        float sign = (vec2.y < vec1.y) ? -1.0f : 1.0f;
        return Vector2.Angle(Vector2.right, diference) * sign;
    }

	public void ShowGuideBallList()
	{
		if (BallArrow.activeSelf == false)
			BallArrow.SetActive(true);

		// A full set is spawned only when fewer than guideBallCount are held, so repeated calls
		// during one drag reuse the same balls.
		if (guideBallList.Count < guideBallCount)
		{
			for (int i = 0; i < guideBallCount; i++)
			{
				Transform gb = PoolManager.Pools["GamePlayPoolManager"].Spawn("GuideBall");
				gb.SetParent(transform);
				gb.localPosition = new Vector3(0, 0, 0);
				gb.localScale = new Vector3(1, 1, 1);
				guideBallList.Add(gb);
			}
		}
	}

	public void SetBallCount(int c)
	{
		// Zero or negative hides the label; otherwise it reads like x3.
		if (c > 0)
		{
			if (BallCountText.gameObject.activeSelf == false)
				BallCountText.gameObject.SetActive(true);
			BallCountText.text = "x" + c.ToString();
		}
		else
		{
			BallCountText.gameObject.SetActive(false);
		}
	}

	public void HideBall()
	{
		if (StartPoint.activeSelf == true)
			StartPoint.SetActive(false);

		if (BallArrow.activeSelf == true)
		{
            // This must run before ClearGuideBallList, which hides BallArrow and so erases the
            // sign of a valid aim; the shot uses the transform.up set by DragBall.
            GamePlay.Instance.gamePlayManager.Shoot(transform.up);
		}

		ClearGuideBallList();
	}

	private void ClearGuideBallList()
	{
		if (BallArrow.activeSelf == true)
			BallArrow.SetActive(false);

		if (guideBallList.Count > 0)
		{
			// Only balls still spawned are despawned, so ones the pool already took back are
			// skipped; the list is then emptied either way.
			for (int i = 0; i < guideBallList.Count; i++)
			{
				//回收
				if (PoolManager.Pools["GamePlayPoolManager"].IsSpawned(guideBallList[i]))
					PoolManager.Pools["GamePlayPoolManager"].Despawn(guideBallList[i]);
			}
			guideBallList.Clear();
		}
	}
}
