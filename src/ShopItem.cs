/*
 * Drives one shop slot: SetItem fills its icon, selection and overlay state and shows its price,
 * and ClickItem either buys the item or equips it. The price always comes from
 * GamePlay.Instance.gameBalanceManager.itemBuy, indexed by the item id modulo 100. Buying deducts
 * coins locally, records the item, equips it, refreshes the shop panel, and syncs with the server
 * only when a connection exists.
 */
using UnityEngine;
using UnityEngine.UI;
using BuildSettings;

public class ShopItem : MonoBehaviour
{

    public int id;

    public GameObject Disabled;
    public Image Icon;
    public GameObject Select;
    public Text TextGold;

    public void SetItem(int _id, bool isSelect, bool isDisabled, int price, Sprite img)
    {
        id = _id;
        Icon.sprite = img;
        Icon.gameObject.SetActive(true);
        Select.SetActive(isSelect);
        Disabled.SetActive(isDisabled);
        // Index is id % 100, so id 203 reads itemBuy[3]; int.Parse throws a FormatException if
        // that entry is not a whole number.
        TextGold.text = int.Parse(GamePlay.Instance.gameBalanceManager.itemBuy[_id % 100]).ToString();
    }

    public void ClickItem()
    {
        // While the Disabled overlay is active, a click is a purchase attempt; if there are too
        // few coins, nothing happens.
        if (Disabled.activeSelf)
        {
            if (LocalDataManager.Instance.GetCoin() >= int.Parse(GamePlay.Instance.gameBalanceManager.itemBuy[id % 100]))
            {
                LocalDataManager.Instance.SetCoin(LocalDataManager.Instance.GetCoin() - int.Parse(GamePlay.Instance.gameBalanceManager.itemBuy[id % 100]));
                // The item is recorded with a count of 1 and then equipped straight away.
                LocalDataManager.Instance.UpdateItem(new MiniGame.PData_Item() { ItemID = id, Count = 1 });
                LocalDataManager.Instance.PutOnCharacterItem(id);
                Main.Instance.main_Shop_Panel.SetBuyItem();

                // Refreshes the shop's selection and coin display, then re-runs Main's enable
                // handling so other views pick up the new state.
                Main.Instance.main_Shop_Panel.SetSelectItem();
                Main.Instance.main_Shop_Panel.SetCoin();
                Main.Instance.ForceOnEnable();

                //서버 변경
                if (IRVManager.Instance.IsConnected())
                {
                    MiniGame.Protocol_UpdateItem.Request();
                }
            }
        }
        else
        {
            LocalDataManager.Instance.PutOnCharacterItem(id);
            Main.Instance.main_Shop_Panel.SetSelectItem();
        }
    }
}
