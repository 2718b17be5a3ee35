/*
 * Scene-wide hub holding references to the menu panels and widgets. Awake sets its static Instance
 * from the GameObject named Main, and ManagedStart runs the menu's start-up sequence.
 * ForceOnEnable re-runs four widgets' OnEnable so they refresh without being toggled; ResetGame
 * and the item purchases call it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using JsonFx.Json;
using DarkTonic.MasterAudio;
using PathologicalGames;
using Parabox.Stl;
using UnityEngine.Advertisements;

public class Main : MonoBehaviour {
	public Result_SetNickName_Panel result_SetNickName_Panel;
	public Main_Panel Main_Panel;

	public Text_Best text_Best;
	public Button_Rank button_Rank;

	public Main_Settings_Panel main_Settings_Panel;

	public Result_Panel result_Panel;


	public Main_Rank_Panel main_Rank_Panel;

	public AdsTickManager adsTickManager;

	public Game_Pause game_Pause;
	public Main_Shop_Panel main_Shop_Panel;

	public Text_Diamond text_Diamond;

	public Result_Comment_1_Panel result_Comment_1_Panel;
	public Result_Comment_2_Panel result_Comment_2_Panel;

	public Share_PanelPopUp share_PanelPopUp;
	public ScreenShot screenShot;

	public Main_RewardGold main_RewardGold;
	public Main_FreeGold main_FreeGold;

	public Text_Gold text_Gold;

	public Main_Help_Panel main_Help_Panel;

	public Button_Start_Online button_Start_Online;

	public Main_Character_Panel main_Character_Panel;

	public GameObject BackPanel;
	public GameObject Main_Tutorial_Panel;

	static Main _instance = null;
	public static Main Instance
	{
		get 
		{
			return _instance;
		}
	}

	/// <summary>
	/// Instance stays null until an Awake finds an object named Main carrying this component; later
	/// Awakes keep the first one found.
	/// </summary>
	public void Awake() {
		if( _instance == null ) {
			GameObject game = GameObject.Find( "Main" );
			if( game != null ) {
				_instance = game.GetComponent<Main>();
			}
		}
	}

	public Button_Shop button_Shop;

	public void ManagedStart() {
		GameScoreManager.Instance.ResetScore();

		Singleton<CrosspromotionManager>.Instance.Show();

		adsTickManager.SetData();

		// 밸런스 데이터 로컬
		Singleton<CustomGameBalanceData>.Instance.GetGameBalanceData();
		// Runs after CustomGameBalanceData.GetGameBalanceData, the same order GameStart uses.
		GamePlay.Instance.gameBalanceManager.LoadData();

		Singleton<GameStartManager>.Instance.FirstSetting();

		ForceOnEnable();
        
        Singleton<AdmobManager>.Instance.ShowBanner();
    }

	/// <summary>
	/// Calls the widgets' OnEnable directly, so their displays refresh while they stay active.
	/// </summary>
	public void ForceOnEnable() {
		button_Rank.OnEnable();
		main_Settings_Panel.OnEnable();
		text_Gold.OnEnable();
		button_Shop.OnEnable();
	}
}
