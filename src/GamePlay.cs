/*
 * Holds scene references to the gameplay managers. It exposes the component on the object named
 * GamePlay through a static Instance, which other scripts use to reach those managers.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour
{
    public Transform Transform_3D;
    public GameFSMManager gameFSMManager;
    public GamePlayManager gamePlayManager;
    public TouchManager touchManager;
    public StageManager stageManager;
    public CameraFollow cameraFollow;
    public GameEffectManager gameEffectManager;
    public GameCameraEffectManager gameCameraEffectManager;
    public InGameLvUp inGameLvUp;
    public BlockPositionSetter blockPositionSetter;
    public BallArrowView ballArrowView;
    public GameBalanceManager gameBalanceManager;
    public GameLocalDataManager gameLocalDataManager;
    public Button_SpeedUp button_SpeedUp;
    public GameClearManager gameClearManager;
    public Transform HoneyPos;
    public GameOverLine gameOverLine;
    public GamePauseUI gamePauseUI;
    public TutorialManager tutorialManager;

    private static GamePlay _instance = null;
    public static GamePlay Instance
    {
        get { return _instance; }
    }
    public void Awake()
    {        
        // Only the first Awake fills Instance. It finds the object by name, so Instance stays null
        // if no object is called GamePlay, and nothing here clears it afterwards.
        if (_instance == null)
        {
            GameObject gameobj = GameObject.Find("GamePlay");
            if (gameobj != null)
            {
                _instance = gameobj.GetComponent<GamePlay>();
            }
        }
    }
}
