/*
 * Shop entry for one character item whose id comes from the GameObject name. OnEnable loads its
 * price from balance data and shows it as equipped, owned or locked. ClickItem either buys and
 * equips it, or just equips it when it is already unlocked. The Locked object's active state, set
 * in OnEnable, is what ClickItem reads to choose between buying and equipping.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item_Dove : MonoBehaviour {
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
		// A name of Item_Dove_3 gives id 3; int.Parse throws if the remainder is not an integer.
		id = int.Parse( gameObject.name.Replace( "Item_Dove_", string.Empty ) );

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
			// An owned but unequipped item shows in full colour and unlocked, without the check
			// mark.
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
			// With too few coins nothing changes; e.g. 120 coins and a price of 100 leave 20 after
			// the purchase.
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
