/*
 * Shows a notice icon on the shop button when the player can afford an item they do not yet own.
 */
using UnityEngine;
using MiniGame;

public class Button_Shop : MonoBehaviour
{
	public GameObject NotiIcon;

	public void Click_Button ()
	{
		Main.Instance.main_Shop_Panel.Show ();
	}

	public void OnEnable()
	{
        GamePlay.Instance.gameBalanceManager.LoadData();
		NotiIcon.SetActive (false);

		int coin = Singleton<LocalDataManager>.Instance.GetCoin ();
		int count = 0;
		// Prices are matched to items by position: the count-th price belongs to the item whose
		// ItemID ends in that value. Example: with 500 coins and a price of 300 at position 2, the
		// icon shows unless an owned item has ItemID % 100 equal to 2.
		foreach (string s in GamePlay.Instance.gameBalanceManager.itemBuy) 
		{
			// A price equal to the coin total does not count as affordable.
			if (int.Parse (s) < coin) 
			{
				bool havepower = false;
				foreach (PData_Item i in GamePlay.Instance.gameBalanceManager.itemList) 
				{
					if (i.ItemID % 100 == count) 
					{
						havepower = true;
						break;
					}
				}
				if (!havepower) 
				{
					NotiIcon.SetActive (true);
					break;
				}
			}
			count++;
		}
	}
}
