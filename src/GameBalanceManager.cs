/*
 * A single call to LoadData fills the public balance fields. It reads the selected character item
 * index and the item list from the local data manager. It then uses JsonFx to deserialize the JSON
 * strings stored under BoxBalance, ColorCount, ItemBuy, ResultCoinBox and BalanceSpin in the
 * balance data manager.
 */
using System.Collections.Generic;
using JsonFx.Json;
using MiniGame;
using UnityEngine;

public class GameBalanceManager : MonoBehaviour {

    public GameBalanceData_BoxBalance boxBalance;
    public string[] colorCount;
    public string[] resultCoinBox;
    public string[] itemBuy;
    public GameBalanceData_BalanceSpin balanceSpin;
    public List<PData_Item> itemList;
    /// <summary>
    /// Keeps 100 until LoadData overwrites it.
    /// </summary>
    public int SelectBallIndex = 100;
    public void LoadData() {
        SelectBallIndex = Singleton<LocalDataManager>.Instance.SelectCharacterItem();
        boxBalance = JsonReader.Deserialize<GameBalanceData_BoxBalance>(Singleton<BalanceDataManager>.Instance.GetData("BoxBalance"));

        colorCount = JsonReader.Deserialize<string[]>(Singleton<BalanceDataManager>.Instance.GetData("ColorCount"));
        itemBuy = JsonReader.Deserialize<string[]>(Singleton<BalanceDataManager>.Instance.GetData("ItemBuy"));
        // This JSON is an object wrapping the array, so only its ResultCoinBox field is kept;
        // ColorCount and ItemBuy deserialize directly to arrays.
        resultCoinBox = JsonReader.Deserialize<GameBalanceData_ResultCoinBox>(Singleton<BalanceDataManager>.Instance.GetData("ResultCoinBox")).ResultCoinBox;
        balanceSpin = JsonReader.Deserialize<GameBalanceData_BalanceSpin>(Singleton<BalanceDataManager>.Instance.GetData("BalanceSpin"));
        itemList = Singleton<LocalDataManager>.Instance.GetItemList();
    }
}
