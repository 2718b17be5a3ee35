/*
 * Runs the character selection panel. Show opens the panel and selects the equipped character.
 * SelectCharacter sends "in" to the matching list entry's FSM and "out" to every other entry, then
 * calls SetInfo. SetInfo fills in stats, the comment and the price, and switches between the buy
 * and upgrade buttons depending on whether the character is owned. Buy checks the price against
 * the player's coins, records the purchase and then selects the character again so the panel shows
 * the new state. selectedIdx is the only state these methods share.
 */
using MiniGame;
using UnityEngine;
using UnityEngine.UI;

public class Main_Character_Panel : MonoBehaviour
{
    private class Data_Character
    {
		public int itemIndex;
		public Image characterImage;
	}

	public Transform ScrollContent;
	public Text Var_Attack;
	public Text Var_Stemina;
	public Text Var_MoveSpeed;
	public Text Var_Life;
	public Text Var_Defence;
	public Text Text_Comment;

	public Image StatusImage;
	public GameObject StatusImg_10000;
	public GameObject StatusImg_10100;
	public GameObject StatusImg_10200;

	public GameObject BuyButton;
	public Text Var_Gold;
	public Text_Gold text_Gold;
	public GameObject UpgradeButton;

	/// <summary>
	/// Character id last passed to SelectCharacter; Buy and SetInfo read it, so SelectCharacter has
	/// to run first.
	/// </summary>
	private int selectedIdx;

	public void Buy()
	{
		var characterData = CharacterBalanceDataManager.Instance.GetData_CharacterBase(selectedIdx).Character_Base;

		// BuyGold is stored as a string and parsed on each use, so a non-numeric price throws
		// FormatException. Equal coins are enough: 500 coins against a price of 500 buys the
		// character and leaves 0.
		if (LocalDataManager.Instance.GetCoin() >= int.Parse(characterData.BuyGold))
		{
			LocalDataManager.Instance.UpdateItem(new PData_Item { ItemID = selectedIdx, Count = 1 });
			LocalDataManager.Instance.SetCoin(LocalDataManager.Instance.GetCoin() - int.Parse(characterData.BuyGold));
			text_Gold.OnEnable();

			// Selecting again reruns SetInfo, which now finds the item owned, shows the upgrade
			// button and equips the character.
			SelectCharacter(selectedIdx);
			if (IRVManager.Instance.IsConnected())
			{
				// The server request is sent only while connected; otherwise the purchase stays in
				// local data only.
				Protocol_UpdateItem.Request(null);
			}
		}
	}

	public void Upgrage()
	{
	}

	public void SelectCharacter(int idx)
	{
		selectedIdx = idx;

		for(int i=0;i< ScrollContent.childCount;i++)
        {
			Transform t = ScrollContent.GetChild(i);
			// Each child must be named "CharacterItem_" followed by a numeric id, or int.Parse
			// throws; "CharacterItem_10100" gives 10100.
			if(idx == int.Parse(t.name.Replace("CharacterItem_", string.Empty)))
            {
				t.GetComponent<CharacterItem>().characterFsm.SendEvent("in");
			}
			else
            {
				t.GetComponent<CharacterItem>().characterFsm.SendEvent("out");
			}
		}
		
		SetInfo();
	}

	public void SetInfo()
    {
		var characterData = CharacterBalanceDataManager.Instance.GetData_CharacterBase(selectedIdx).Character_Base;
		// Stats come from level 1, first status row.
		var statusData = CharacterBalanceDataManager.Instance.GetData_CharacterStatus(selectedIdx, 1).Character_Status[0];

        // The localization key is built from the id, so 10100 reads "Character_Comment_10100".
        Text_Comment.GetComponent<LocalizationItem>().key = "Character_Comment_" + selectedIdx.ToString();
        Text_Comment.GetComponent<LocalizationItem>().SetText();


        Var_Attack.text = statusData.ATK_Base.ToString();
		Var_Defence.text = statusData.DEF_Base.ToString();
		Var_Life.text = statusData.HP_Base.ToString();
		Var_Stemina.text = statusData.DashGauge_Base.ToString();
		Var_MoveSpeed.text = statusData.MOV_Base.ToString();
		Var_Gold.text = characterData.BuyGold;

		// Only ids 10000, 10100 and 10200 have status images; for any other id, all three keep
		// their previous state.
		if (selectedIdx == 10000)
        {
			StatusImg_10000.SetActive(true);
			StatusImg_10100.SetActive(false);
			StatusImg_10200.SetActive(false);
		}
		else if (selectedIdx == 10100)
        {
			StatusImg_10000.SetActive(false);
			StatusImg_10100.SetActive(true);
			StatusImg_10200.SetActive(false);
		}
		else if (selectedIdx == 10200)
		{
			StatusImg_10000.SetActive(false);
			StatusImg_10100.SetActive(false);
			StatusImg_10200.SetActive(true);
		}

		// Set when any owned item has the selected id.
		bool IsLooked = false;
		foreach (var item in LocalDataManager.Instance.GetItemList())
        {
			if (item.ItemID == selectedIdx)
            {
				IsLooked = true;
				break;
			}
        }

		if (IsLooked)
        {
			BuyButton.SetActive(false);
			UpgradeButton.SetActive(true);

			// Selecting an owned character also equips it, so just browsing owned entries changes
			// the equipped one.
			LocalDataManager.Instance.PutOnCharacterItem(selectedIdx);
		}
		else
		{
			BuyButton.SetActive(true);
			UpgradeButton.SetActive(false);
		}
	}

    public void Show()
	{
		GameSoundManager.Instance.PlayClick();
		gameObject.SetActive(true);

		SelectCharacter(LocalDataManager.Instance.SelectCharacterItem());
	}

	public void Hide()
	{
		GameSoundManager.Instance.PlayClick();
		gameObject.SetActive(false);
	}
}
