/*
 * Boot object for the MiniGame. On start it keeps the screen awake, targets 60 fps on Android,
 * restarts sound and BGM, prepares local data and loads the Main scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame
{
    public class GameStart : MonoBehaviour
    {
        static public GameStart Instance;

        public UnityAdsManager unityAdsManager;
        public CA106AndroidManager ca106AndroidManager;

        void Awake()
        {
            // Every Awake overwrites Instance with the component on the object named GameStart,
            // found by name.
            Instance = GameObject.Find("GameStart").GetComponent<GameStart>();
        }

        // Use this for initialization
        void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.targetFrameRate = 60;
            }
            ManagedStart();
        }

        void ManagedStart()
        {
            Singleton<GameSoundManager>.Instance.SoundStopAll();
            Singleton<GameSoundManager>.Instance.PlayBGM();
            Singleton<LocalDataManager>.Instance.ReadyGameStart();
            Singleton<MGSceneManager>.Instance.LoadScene("Main");
        }
    }
}
