/*
 * Moves a fired ball every frame by its own collision stepping instead of by physics. Shoot()
 * subscribes a per-frame UniRx callback. The callback circle-casts along the next step, reflects
 * the ball off walls and solid boxes, calls Check() on hit boxes, and clamps the ball inside the
 * left, right and top bounds. The flight ends once the ball falls to the start line, and
 * ResetPos() then either records where it landed or slides it home, depending on the game timeline
 * state. ShootTimer holds the subscription so Stop() or a new Shoot() can cancel it.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Fortune Dash
/// </summary>
public class Ball : MonoBehaviour
{
    /// <summary>
    /// Starts as Disposable.Empty so Dispose() can be called before the first shot.
    /// </summary>
    System.IDisposable ShootTimer = Disposable.Empty;
    Vector3 ShootDir = Vector3.zero;
    /// <summary>
    /// Circle-cast radius in world units. It is also subtracted from the hit distance so the ball's
    /// edge, not its centre, comes to rest at the surface.
    /// </summary>
    private float radius = 0.105f;

	public SpriteRenderer BallImg;

    public void OnEnable()
    {
    }

    /// <summary>
    /// stop shoot!
    /// </summary>
	public void Stop()
	{
		ShootTimer.Dispose();
	}

    /// <summary>
    /// + 발사 로직
    /// </summary>
    /// <param name="dir"></param>
    public void Shoot(Vector3 dir, float shootPower)
    {
        // Reparents the ball under the moving container for the flight. ResetPos puts it back
        // under BallStartPos.
        this.transform.SetParent(GamePlay.Instance.gamePlayManager.BallMovingPos);

        // Cancels any earlier flight so the ball never runs two update subscriptions.
        ShootTimer.Dispose();

        // Bounce state. 0 means a normal frame: cast, then move. A bounce sets 1, and that frame
        // does not move the ball. The next frame turns 1 into 2, moves without casting, and resets
        // to 0. This lets the ball step off the surface it just touched before casting again.
        int isOverlap = 0;

        ShootTimer = Observable.EveryGameObjectUpdate()
        .Subscribe(_ =>
        {
            // The step scales with deltaTime. For a dir of length 1, the ball covers shootPower
            // world units per second.
            ShootDir = dir * shootPower * Time.deltaTime;

            if(isOverlap == 1)
            {
                isOverlap = 2;
            }

            if (isOverlap == 0)
            {
                // The cast distance equals the length of this frame's step.
                RaycastHit2D[] myCastHit = Physics2D.CircleCastAll(this.transform.position, radius, ShootDir, Vector3.Distance(this.transform.position, this.transform.position + ShootDir));

                if (myCastHit != null)
                {
                    for (int i = 0; i < myCastHit.Length; i++)
                    {
                        bool checkHit = false;
                        if (myCastHit[i].collider.gameObject.tag.Equals("Wall"))
                        {
                            checkHit = true;
                        }
                        else if (myCastHit[i].collider.gameObject.tag.Equals("Box"))
                        {
                            // Every box hit before the first reflecting hit gets Check(),
                            // including boxes that don't stop the ball. Only Block and Honey types
                            // reflect it. Hits after the break are not checked this frame.
                            Box box = myCastHit[i].collider.gameObject.GetComponent<Box>();
                            if (box.CurrentType == Box.Type.Block || box.CurrentType == Box.Type.Honey)
                            {
                                checkHit = true;
                            }

                            myCastHit[i].collider.gameObject.GetComponent<Box>().Check();
                        }

                        if (checkHit)
                        {
                            // Distance from the centre to the hit point, minus the radius, so the
                            // move below places the ball touching the surface.
                            float dis = Vector3.Distance(this.transform.position, myCastHit[i].point) - radius;

                            //뭍힌 총알을 회복하여 안쪽으로 이동
                            this.transform.position = this.transform.position + ShootDir.normalized * dis;

                            //반사각계산
                            dir = Vector3.Reflect(dir, myCastHit[i].normal);

                            ShootDir = dir * shootPower * Time.deltaTime;

                            isOverlap = 1;

                            // If the reflected path lies within 2° of horizontal, dir is turned 2°
                            // about z: minus for leftward paths, plus for rightward paths. Both
                            // turn it upward, e.g. (1,0) becomes about (0.9994,0.0349). ShootDir
                            // is not rebuilt here, but it isn't used for movement on a bounce
                            // frame, and the next frame rebuilds it from dir.
                            float angle = 0;

                            if (ShootDir.x < 0)
                            {
                                angle = Vector3.Angle(ShootDir, new Vector3(-1, 0, 0));
                                if (angle < 2)
                                {
                                    dir = Quaternion.AngleAxis(-2, new Vector3(0, 0, 1)) * dir;
                                }
                            }
                            else if (ShootDir.x > 0)
                            {
                                angle = Vector3.Angle(ShootDir, new Vector3(1, 0, 0));
                                if (angle < 2)
                                {
                                    dir = Quaternion.AngleAxis(2, new Vector3(0, 0, 1)) * dir;
                                }
                            }

                            // Only the first reflecting hit in the cast results is handled each
                            // frame.
                            break;
                        }
                    }
                }
            }

            // Moves only on frames without a bounce. There is no bottom clamp, because reaching
            // the start line ends the flight.
            if (isOverlap == 0)
            {
                //총알이동
                this.transform.Translate(ShootDir);

                if (this.transform.position.x < GamePlay.Instance.blockPositionSetter.Left.position.x)
                {
                    this.transform.position = new Vector3(GamePlay.Instance.blockPositionSetter.Left.position.x, this.transform.position.y, this.transform.position.z);
                }

                if (this.transform.position.x > GamePlay.Instance.blockPositionSetter.Right.position.x)
                {
                    this.transform.position = new Vector3(GamePlay.Instance.blockPositionSetter.Right.position.x, this.transform.position.y, this.transform.position.z);
                }

                if (this.transform.position.y > GamePlay.Instance.blockPositionSetter.Top.position.y)
                {
                    this.transform.position = new Vector3(this.transform.position.x, GamePlay.Instance.blockPositionSetter.Top.position.y, this.transform.position.z);
                }
            }
            else if (isOverlap == 2)
            {
                //총알이동
                this.transform.Translate(ShootDir);

                if (this.transform.position.x < GamePlay.Instance.blockPositionSetter.Left.position.x)
                {
                    this.transform.position = new Vector3(GamePlay.Instance.blockPositionSetter.Left.position.x, this.transform.position.y, this.transform.position.z);
                }

                if (this.transform.position.x > GamePlay.Instance.blockPositionSetter.Right.position.x)
                {
                    this.transform.position = new Vector3(GamePlay.Instance.blockPositionSetter.Right.position.x, this.transform.position.y, this.transform.position.z);
                }

                if (this.transform.position.y > GamePlay.Instance.blockPositionSetter.Top.position.y)
                {
                    this.transform.position = new Vector3(this.transform.position.x, GamePlay.Instance.blockPositionSetter.Top.position.y, this.transform.position.z);
                }

                isOverlap = 0;
            }


            //0 이하가 되면 초기 위치로 복귀
            if (this.transform.position.y <= GamePlay.Instance.gamePlayManager.BallStartPos.position.y)
            {
                ShootTimer.Dispose();
                ShootTimer = Disposable.Empty;

                ResetPos();
            }
        });
    }

    /// <summary>
    /// 공 복귀 위치 계산후에 시작위치 저장!
    /// </summary>
    private void ResetPos()
    {
        // In the Shoot state, the landing x is kept. Local y is zeroed and the world position is
        // passed to SetShootPos before the ball snaps to the local origin. In ReturnBalls, the
        // ball is set to the start line's height and slid horizontally to BallStartPos over 0.1 s
        // before ReturnBall(). In any other state nothing happens: the ball stays where it landed
        // and ReturnBall() is not called.
        if (Singleton<GameTimelineManager>.Instance.rxPropertyGamePlayState.Value == GameTimelineManager.GamePlayState.Shoot)
        {
            this.transform.SetParent(GamePlay.Instance.gamePlayManager.BallStartPos);
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, 0, 0);
            GamePlay.Instance.gamePlayManager.SetShootPos(this.transform.position);
            this.transform.localPosition = Vector3.zero;
            GamePlay.Instance.gamePlayManager.ReturnBall();
        }
        else if (Singleton<GameTimelineManager>.Instance.rxPropertyGamePlayState.Value == GameTimelineManager.GamePlayState.ReturnBalls)
        {
            this.transform.position = new Vector3(this.transform.position.x, GamePlay.Instance.gamePlayManager.BallStartPos.position.y, GamePlay.Instance.gamePlayManager.BallStartPos.position.z);

            this.transform.DOMoveX(GamePlay.Instance.gamePlayManager.BallStartPos.position.x, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                this.transform.SetParent(GamePlay.Instance.gamePlayManager.BallStartPos);
                this.transform.localPosition = Vector3.zero;

                GamePlay.Instance.gamePlayManager.ReturnBall();
            });
        }
    }

    private void OnDrawGizmos()
    {
    }
}
