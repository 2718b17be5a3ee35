/*
 * Moves a session between the main menu and play. GameStart hides the menu UI, steps the timeline
 * from GameStart to GamePlay, restarts music and loads balance and saved data. ResetGame tears
 * play down: it despawns pooled blocks and balls and brings the menu panels back.
 * Protocol_GetGhostPlay_Complete stores the server's ghost-play response with the player's own
 * nickname removed and turns the loading view on, and GameStart later turns it off.
 * CheckPositionArea and GetRandomPosition are helpers for play: one adjusts a shot direction near
 * obstacles, the other picks a point over the board collider.
 */
using UnityEngine;
using System.Collections;
using MiniGame;
using DefineType;
using PathologicalGames;
using DarkTonic.MasterAudio;
using JsonFx.Json;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameStartManager : Singleton<GameStartManager> {
	protected GameStartManager () {}

	/// <summary>
	/// Last accepted ghost-play response; after the completion handler runs, its NickNameList holds
	/// no entry equal to the local player's nickname.
	/// </summary>
	public RES_GetGhostPlay ghostData;

	public TMPro.TextMeshProUGUI WaitPlayerText;
	public GameObject WaitGuideText;

	public GameObject main;
	public GameObject main_Panel;
	public GameObject gamePlay_UI;

	public Transform PlayerPos;

	public Transform gamePlay_3D;

	public GameObject Camera_1;
	public GameObject Camera_2;

	/// <summary>
	/// Its world-space bounds give the x and z range that GetRandomPosition samples from.
	/// </summary>
	public BoxCollider GamePanCube;

	public enum GameStartType
	{
		Online = 0,
		Offline
	}

	/// <summary>
	/// Read when the map load finishes: only Online leads to a follow-up call.
	/// </summary>
	public GameStartType CurrentGameStartType;

	public Transform MapPos;

	public void GetNickName() {
	}

	public void Protocol_GetGhostPlay_Complete( DefineType.ResponseCode rCode, string rDataStr ) {
		if( StaticSet.Instance.IsLog ) {
			Debug.print( "Protocol_GetGhostPlay_Complete()" );
		}

		// Success and AlreadyUser both count as usable data; Fail and any other code leave
		// ghostData as it was.
		if( rCode == DefineType.ResponseCode.Success || rCode == DefineType.ResponseCode.AlreadyUser ) {
			RES_GetGhostPlay _data = JsonReader.Deserialize<RES_GetGhostPlay>( rDataStr );
			ghostData = _data;

			string nickName = InstantDeviceID.Instance.GetNickName();
			// Removes every entry equal to the local nickname; i-- re-checks the slot the next
			// entry shifted into, so two adjacent matches are both removed.
			for( int i = 0; i < ghostData.NickNameList.Count; i++ ) {
				if( ghostData.NickNameList[ i ].Equals( nickName ) ) {
					ghostData.NickNameList.RemoveAt( i );
					i--;
				}
			}

			// The loading view is left on here and is switched off inside GameStart.
			MGSceneManager.Instance.SetLoadingView( true );
		} else if( rCode == DefineType.ResponseCode.Fail ) {

		}
	}

	public void GameStart() {
		if( StaticSet.Instance.IsLog ) {
		}

		FirebaseAnalyticsManager.Instance.LogEvent( "GameStart" );
        GoogleUniversalAnalytics.Instance.sendEventHit("Log", "GameStart");

        // The timeline passes through GameStart before GamePlay; each SetState forces a
        // notification even if the state repeats.
        GameTimelineManager.Instance.SetState( GameTimelineManager.State.GameStart );

        LocalDataManager.Instance.AddPlayCount();

		// 밸런스 데이터 로컬
		CustomGameBalanceData.Instance.GetGameBalanceData();

        GamePlay.Instance.tutorialManager.Reset();
        GamePlay.Instance.tutorialManager.CheckTutorial();

        main.SetActive( false );
        gamePlay_UI.SetActive( true );

        MGSceneManager.Instance.SetLoadingView( false );

        GameTimelineManager.Instance.SetState( GameTimelineManager.State.GamePlay );

		GameSoundManager.Instance.SoundStopAll();
		GameSoundManager.Instance.PlayGameBGM();

        GamePlay.Instance.gameBalanceManager.LoadData();
        GamePlay.Instance.gameLocalDataManager.LoadLocalData();

        GameScoreManager.Instance.StartMinScore();

        // SetFirstBall runs only when LoadGameDatas reports false.
        if( GamePlay.Instance.gameLocalDataManager.LoadGameDatas() == false ) {
			GamePlay.Instance.gamePlayManager.SetFirstBall();
        }
	}

	/// <summary>
	/// Coroutine: waits one frame, loads the Map_0 scene additively alongside the open scenes,
	/// polls each frame until the load is done, then for Online calls GetNickName.
	/// </summary>
	private IEnumerator AsynchronousMapLoad() {
		if( StaticSet.Instance.IsLog ) {
			Debug.print( "AsynchronousMapLoad()" );
		}

		yield return null;

		AsyncOperation ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync( "Map_0", LoadSceneMode.Additive );

		while( !ao.isDone ) {
			yield return null;
		}

		if( CurrentGameStartType == GameStartType.Online ) {
			GetNickName();
		} else if( CurrentGameStartType == GameStartType.Offline ) {
			
		}
	}

	// 연쇄발사의 경우 가장 먼저 발사되는 볼만 벽방향에서의 법선 예외처리가 가능함
	// ex) 공 2개 중 1개는 벽에 부딪쳐서 law를 탐 , 다른 1개는 가로로 발사 각도가 달라짐
	public Vector3 CheckPositionArea( Vector3 src, Vector3 dir ) {
		// Starts from dir unchanged. If a Wall, Mob or OtherPlayer collider lies within 0.8 units
		// along dir, the first such hit's normal component is removed from dir, so the shot runs
		// along that surface. Example: dir (1,0,1) against normal (-1,0,0) gives dot -1, and the
		// result is (1,0,1)+(-1,0,0) = (0,0,1).
		Vector3 reflection = dir;

		RaycastHit[] hits = Physics.RaycastAll( src, dir, 0.8f );
		if( null != hits && 0 < hits.Length ) {
			for( int i = 0; i < hits.Length; i++ ) {
				if( hits[ i ].collider.gameObject.tag.Equals( "Wall" ) || hits[ i ].collider.gameObject.tag.Equals( "Mob" ) || hits[ i ].collider.gameObject.tag.Equals( "OtherPlayer" ) ) {
					reflection = dir - hits[ i ].normal * Vector3.Dot( dir, hits[ i ].normal );

					// The adjusted direction is cast again over the same 0.8 units; if it also
					// meets a blocking tag the result becomes Vector3.zero.
					RaycastHit[] hits2 = Physics.RaycastAll( src, reflection, 0.8f );
					if( null != hits2 && 0 < hits2.Length ) {
						for( int j = 0; j < hits2.Length; j++ ) {
							if( hits2[ j ].collider.gameObject.tag.Equals( "Wall" ) || hits2[ j ].collider.gameObject.tag.Equals( "Mob" ) || hits2[ j ].collider.gameObject.tag.Equals( "OtherPlayer" ) ) {
								reflection = Vector3.zero;
								break;
							}
						}
					}
					// Only the first blocking hit in the returned array is handled; later hits are
					// ignored.
					break;
				}
			}
		}

		return reflection;
	}

	public Vector3 GetRandomPosition() {
		Vector3 Pos = Vector3.zero;

		// Random x and z inside the collider's world bounds, with height fixed at 1.
		Pos = new Vector3( Random.Range( GamePanCube.bounds.min.x, GamePanCube.bounds.max.x ), 1f, Random.Range( GamePanCube.bounds.min.z, GamePanCube.bounds.max.z ) );
		// Rotates the point 45 degrees about the world Y axis through the origin, not about the
		// collider centre; e.g. (1,1,0) becomes about (0.707,1,-0.707).
		Pos = Quaternion.Euler( 0f, 45f, 0f ) * Pos;
		return Pos;
	}

	public void FirstSetting() {
	}

	/// <summary>
	/// Clears clear state, score and the result panel, then re-shows the menu panels before
	/// refreshing Main's widgets and ending the minimum-score tracking.
	/// </summary>
	public void ResetGame() {
		GamePlay.Instance.gameClearManager.Reset();
		GameScoreManager.Instance.ResetScore();
		Main.Instance.result_Panel.Hide();

		main.SetActive( true );
		main_Panel.SetActive( true );
		Main.Instance.BackPanel.SetActive( true );
		gamePlay_UI.SetActive( false );

		Main.Instance.ForceOnEnable();
		FirstSetting();

		GameScoreManager.Instance.EndMinScore();

		// Walks backwards so that children leaving BlockMovePos during despawn do not shift the
		// indices still to visit; only pool-spawned children are despawned.
		for( int i = GamePlay.Instance.blockPositionSetter.BlockMovePos.childCount - 1; i >= 0; i-- ) {
			if( PoolManager.Pools[ "GamePlayPoolManager" ].IsSpawned( GamePlay.Instance.blockPositionSetter.BlockMovePos.GetChild( i ) ) == true ) {
				PoolManager.Pools[ "GamePlayPoolManager" ].Despawn( GamePlay.Instance.blockPositionSetter.BlockMovePos.GetChild( i ) );
			}
		}

		for( int i = GamePlay.Instance.gamePlayManager.BallStartPos.childCount - 1; i >= 0; i-- ) {
			if( PoolManager.Pools[ "GamePlayPoolManager" ].IsSpawned( GamePlay.Instance.gamePlayManager.BallStartPos.GetChild( i ) ) == true ) {
				PoolManager.Pools[ "GamePlayPoolManager" ].Despawn( GamePlay.Instance.gamePlayManager.BallStartPos.GetChild( i ) );
			}
		}

		// Anything still under BallStartPos except the BallCountText label is detached to the
		// scene root; reverse order keeps indices valid as children leave.
		for( int i = GamePlay.Instance.gamePlayManager.BallStartPos.childCount - 1; i >= 0; i-- ) {
			if( GamePlay.Instance.gamePlayManager.BallStartPos.GetChild( i ).gameObject.name.Equals( "BallCountText" ) == false ) {
				GamePlay.Instance.gamePlayManager.BallStartPos.GetChild( i ).SetParent( null );
			}
		}

		GamePlay.Instance.gamePauseUI.gameObject.SetActive( false );
	}
}
