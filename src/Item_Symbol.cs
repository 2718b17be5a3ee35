/*
 * Shop entry for one symbol item, with its id taken from the GameObject name. OnEnable shows the
 * price from balance data and marks the entry equipped, owned or locked. ClickItem buys it when
 * locked and affordable, or otherwise equips it into the flag slot. Whether a click buys or equips
 * depends on the Locked object's active state left by OnEnable.
 */
using UnityEngine;
using MiniGame;
using JsonFx.Json;
using UnityEngine.UI;

public class Item_Symbol : MonoBehaviour {
	public int id;

	public GameObject Checked;
	public GameObject Locked;

	public Image img;

	public Text Text_ItemBuyDiamond;

	private class ItemJSONData
	{
		public ItemJSONData_Item Symbol;
	}

	private class ItemJSONData_Item
	{
		public int BuyGold;
	}

	private ItemJSONData costData;

	void OnEnable() {
		// A name of Item_Symbol_2 gives id 2; a non-numeric remainder makes int.Parse throw.
		id = int.Parse( gameObject.name.Replace( "Item_Symbol_", string.Empty ) );

		// Price record under key Symbol_<id>, read through its Symbol.BuyGold field.
		costData = JsonReader.Deserialize<ItemJSONData>( Singleton<BalanceDataManager>.Instance.GetData( "Symbol_" + id ) );

		Text_ItemBuyDiamond.text = costData.Symbol.BuyGold + " X";

		if( Singleton<LocalDataManager>.Instance.SelectFlagItem() == id ) {
			img.color = new Color32( 255, 255, 255, 255 );
			Checked.SetActive( true );
			Locked.SetActive( false );
		} else {
			img.color = new Color32( 100, 100, 100, 255 );
			Checked.SetActive( false );
			Locked.SetActive( true );

			var itemList = Singleton<LocalDataManager>.Instance.GetItemList();
			// Owned items found in the local list are shown unlocked and in full colour but not
			// checked.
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
			// Buying needs coins at least equal to the price; e.g. 50 coins against a price of 60
			// leaves everything unchanged.
			if( diamond >= costData.Symbol.BuyGold ) {
				MiniGame.PData_Item getItem = new MiniGame.PData_Item();
				getItem.ItemID = id;
				getItem.Count = 1;
				Singleton<LocalDataManager>.Instance.UpdateItem( getItem );

				// 돈 차감
				Singleton<LocalDataManager>.Instance.SetCoin( diamond - costData.Symbol.BuyGold );

				// 장착
				Singleton<LocalDataManager>.Instance.PutOnFlagItem( id );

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
			Singleton<LocalDataManager>.Instance.PutOnFlagItem( id );

			img.color = new Color32( 255, 255, 255, 255 );
			Checked.SetActive( true );
			Locked.SetActive( false );

			Singleton<GameStartManager>.Instance.FirstSetting();
		}
	}
}
