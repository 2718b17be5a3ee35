/*
 * Shop panel that is rebuilt on each Show. SetShopItem despawns the pooled children and spawns one
 * ShopItem per sprite into shopItems. SetBuyItem and SetSelectItem then mark which items are owned
 * and which is selected, and SetCoin shows the balance. SetShopItem must run first because the
 * other two iterate the list it fills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Main_Shop_Panel : MonoBehaviour
{
	public Text text_Gold;
	public Transform ScrollContent;
	public Sprite[] shopImages;
	public List<ShopItem> shopItems = new List<ShopItem>();

	public void Show()
	{
		GameSoundManager.Instance.PlayClick();
		gameObject.SetActive(true);

		SetShopItem();
		SetBuyItem();
		SetSelectItem();
		SetCoin();
	}

    public void SetCoin()
    {
		text_Gold.text = LocalDataManager.Instance.GetCoin().ToString();
	}

	public void SetBuyItem()
    {
		var itemList = LocalDataManager.Instance.GetItemList();

		for (int i=0;i< shopItems.Count;i++)
        {
			foreach(var item in itemList)
            {
				if(item.ItemID == shopItems[i].id)
                {
					// Owned items hide their Disabled overlay; unowned items keep whatever state
					// SetItem gave them.
					shopItems[i].Disabled.SetActive(false);
					break;
                }
            }
        }
    }

	public void SetSelectItem()
	{
		var itemId = LocalDataManager.Instance.SelectCharacterItem();
		for (int i = 0; i < shopItems.Count; i++)
		{
			if (itemId == shopItems[i].id)
			{
				shopItems[i].Select.SetActive(true);
			}
			else
            {
				shopItems[i].Select.SetActive(false);
			}
		}
	}

	public void Hide()
	{
		GameSoundManager.Instance.PlayClick();
		gameObject.SetActive(false);

		Main.Instance.button_Shop.OnEnable();
	}

	public void SetShopItem()
	{
		shopItems.Clear();

		// Walks from the last child so that, if despawning moves a child out of the content, the
		// indices still to visit stay valid.
		for (int i = ScrollContent.childCount - 1; i >= 0; i--)
		{
			if (PathologicalGames.PoolManager.Pools["MainPoolManager"].IsSpawned(ScrollContent.GetChild(i)))
			{
				PathologicalGames.PoolManager.Pools["MainPoolManager"].Despawn(ScrollContent.GetChild(i));
			}
		}


		for (int i = 0; i < shopImages.Length; i++)
		{
			var trans = PathologicalGames.PoolManager.Pools["MainPoolManager"].Spawn("ShopItem");
			var shopItem = trans.GetComponent<ShopItem>();
			shopItem.transform.SetParent(ScrollContent);
			shopItem.transform.localScale = new Vector3(1, 1, 1);
			shopItems.Add(shopItem);

			// Ids are 100 plus the sprite index, so the third sprite gets 102; ownership and
			// selection are matched against these ids.
			shopItem.SetItem(100 + i, false, true, 200, shopImages[i]);
		}
	}
}
