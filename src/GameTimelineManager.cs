/*
 * Holds the game's coarse phase (State) and the step within play (GamePlayState) as UniRx reactive
 * properties that other code can subscribe to. SetState and SetGamePlayState force a notification
 * even when the value repeats, while Start only logs changes.
 */
using UniRx;
using UnityEngine;

public class GameTimelineManager : Singleton<GameTimelineManager> {
	public enum State
	{
		None = 0,
		GameStart,
		GamePlay,
		GameClear_GameOver,
		GamePause
	}

	public ReactiveProperty< State > rxPropertyState = new ReactiveProperty< State >( State.None );

	public enum GamePlayState
	{
		None = 0,
		MakeBlocks,
		MoveBlocks,
		ReadyShoot,
		Shoot,
		ReturnBalls
	}

	public ReactiveProperty< GamePlayState > rxPropertyGamePlayState = new ReactiveProperty< GamePlayState >( GamePlayState.None );

    protected GameTimelineManager () { }

	private void Start() {
		// ObserveEveryValueChanged polls once per frame, so this log shows at most one value per
		// frame rather than every forced notification.
		rxPropertyState.ObserveEveryValueChanged( x => x.Value ).Subscribe( x => {
			if( StaticSet.Instance.IsLog) {
				Debug.print( "GameTimelineManager / State / " + x.ToString() );
			}
		} );

		rxPropertyGamePlayState.ObserveEveryValueChanged( x => x.Value ).Subscribe( x => {
			if( StaticSet.Instance.IsLog) {
				Debug.print( "GameTimelineManager / GamePlayState / " + x.ToString() );
			}
		} );
	}

	public void SetState( State _state ) {
		rxPropertyState.SetValueAndForceNotify( _state );
	}

	public void SetGamePlayState( GamePlayState _state ) {
		rxPropertyGamePlayState.SetValueAndForceNotify( _state );
	}
}
