/*
 * Shop entry for one tree item, with its id parsed from the GameObject name. OnEnable shows the
 * price and marks the entry equipped, owned or locked. ClickItem buys and equips it when locked
 * and affordable, and just equips it otherwise. It reads the Character_<id> price key and the
 * character equip slot, as the dove entries do, so a tree and a dove with the same id share price
 * and selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item_Tree : MonoBehaviour {
	public int id;

	public GameObject Checked;
	public GameObject Locked;

	public Image img;

	public Text Text_ItemBuyDiamond;

	private class ItemJSONData
	{
		public ItemJSONData_Item Character;
	}

	private class ItemJSONData_Item
	{
		public int BuyGold;
	}

	private ItemJSONData costData;

	void OnEnable() {
		// A name of Item_Tree_4 gives id 4; int.Parse throws on anything but an integer remainder.
		id = int.Parse( gameObject.name.Replace( "Item_Tree_", string.Empty ) );

		// Price record under key Character_<id>, read through its Character.BuyGold field.
		costData = JsonFx.Json.JsonReader.Deserialize<ItemJSONData>( Singleton<BalanceDataManager>.Instance.GetData( "Character_" + id ) );

		Text_ItemBuyDiamond.text = costData.Character.BuyGold + " X";

		if( Singleton<LocalDataManager>.Instance.SelectCharacterItem() == id ) {
			img.color = new Color32( 255, 255, 255, 255 );
			Checked.SetActive( true );
			Locked.SetActive( false );
		} else {
			img.color = new Color32( 100, 100, 100, 255 );
			Checked.SetActive( false );
			Locked.SetActive( true );

			var itemList = Singleton<LocalDataManager>.Instance.GetItemList();
			// Owned items are shown unlocked and in full colour but without the check mark.
			for( int i = 0; i < itemList.Count; i++ ) {
				if( itemList[ i ].ItemID == id ) {
					Checked.SetActive( false );
					img.color = new Color32( 255, 255, 255, 255 );
					Locked.SetActive( false );
					break;
				}
			}
		}
	}

	public void ClickItem() {
		Singleton<GameSoundManager>.Instance.PlayClick();

		if( Locked.activeSelf ) {
			int diamond = Singleton<LocalDataManager>.Instance.GetCoin();
			// The purchase needs coins at least equal to BuyGold; e.g. 300 coins and a price of
			// 250 leave 50.
			if( diamond >= costData.Character.BuyGold ) {
				MiniGame.PData_Item getItem = new MiniGame.PData_Item();
				getItem.ItemID = id;
				getItem.Count = 1;
				Singleton<LocalDataManager>.Instance.UpdateItem( getItem );

				// 돈 차감
				Singleton<LocalDataManager>.Instance.SetCoin( diamond - costData.Character.BuyGold );

				// 장착
				Singleton<LocalDataManager>.Instance.PutOnCharacterItem( id );

				img.color = new Color32( 255, 255, 255, 255 );
				Checked.SetActive( true );
				Locked.SetActive( false );

				Singleton<GameStartManager>.Instance.FirstSetting();

				Main.Instance.ForceOnEnable();

				if( Singleton<IRVManager>.Instance.IsConnected() == true ) {
					MiniGame.Protocol_UpdateItem.Request( null );
				}
			}
		} else {
			// 장착
			Singleton<LocalDataManager>.Instance.PutOnCharacterItem( id );

			img.color = new Color32( 255, 255, 255, 255 );
			Checked.SetActive( true );
			Locked.SetActive( false );

			Singleton<GameStartManager>.Instance.FirstSetting();
		}
	}
}
