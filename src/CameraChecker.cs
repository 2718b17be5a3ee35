/*
 * Raises the camera rig to fit the height of the block stack by raycasting a grid of points above
 * screenPoint and counting the rows that still hit a block. The rig's new height then selects one
 * of three camera depths, pulling the camera back as it climbs.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using System;
using UniRx;
using TMPro;

public class CameraChecker : Singleton<CameraChecker>
{
	public Camera mCamera;
    public Transform screenPoint;
    public Transform cameraMovePos;

    public float depth_1_Y = 6;
	public float depth_1_Z = -15;
	public float depth_2_Y = 9;
	public float depth_2_Z = -17.5f;
	public float depth_3_Y = 12;
	public float depth_3_Z = -20;

	public void Reset()
	{
		// Zeroes the rig offset before scanning again, so the new height is measured from the
		// base.
		cameraMovePos.localPosition = Vector3.zero;
		CheckCameraPosition();
	}

	public void CheckCameraPosition()
	{
		int high = 10;
		bool isBlock = false;
		// Scans 10 rows at 0.5 spacing with 6 columns per row. high is the first row with no
		// block, so the scan stops at the first open row; with no open row all 10 count.
		for (int i = 0; i < 10; i++)
		{
			isBlock = false;
			for (int j = 0; j < 6; j++)
			{
                Vector3 p = new Vector3(-1.5f + j * 0.5f, screenPoint.position.y + i * 0.5f, 0);

                Ray ray;
                // Projecting the world point to the screen and back gives a ray from the camera
                // through that point, so hits follow the camera's perspective.
                ray = mCamera.ScreenPointToRay(mCamera.WorldToScreenPoint(p));
				RaycastHit[] hitArray = Physics.RaycastAll(ray, 100f);
                if (hitArray != null)
                {
					foreach (RaycastHit cur in hitArray)
					{
						// Blocks are recognised by collider object names that contain Block_.
						if (cur.collider.gameObject.name.IndexOf("Block_") > -1)
						{
							isBlock = true;
							break;
						}
					}
				}
            
				if (isBlock)
					break;
			}

			if (!isBlock)
			{
				high = i;
				break;
			}
        }

        // Each occupied row adds 0.5 to the current height; e.g. 4 occupied rows raise it by 2.
        float movePos = cameraMovePos.localPosition.y + 0.5f * high;
        cameraMovePos.DOLocalMoveY(movePos, 0.5f);

        // The highest threshold reached wins; e.g. movePos 4 gives 10, which meets depth_2_Y 9, so
        // z moves to -17.5. Below depth_1_Y the z depth is left unchanged.
        if (movePos + 6 >= depth_3_Y)
        {
            this.mCamera.transform.DOLocalMoveZ(depth_3_Z, 0.5f);
        }
        else if (movePos + 6 >= depth_2_Y)
        {
            this.mCamera.transform.DOLocalMoveZ(depth_2_Z, 0.5f);
        }
        else if (movePos + 6 >= depth_1_Y)
        {
            this.mCamera.transform.DOLocalMoveZ(depth_1_Z, 0.5f);
        }
    }

    protected CameraChecker() { }
}
