using System.Collections.Generic;
using JsonFx.Json;
using MiniGame;

/// <summary>
/// The player's saved data, one Easy Save tag per key in "LocalData_&lt;AppID&gt;.es", the file
/// GameSettingManager also uses.
/// </summary>
public class LocalDataManager : Singleton<LocalDataManager>
{
    protected LocalDataManager() { }

    /// <summary>
    /// On the first run the player owns and wears ball item 100, so a box always finds an owned item.
    /// </summary>
    public void ReadyGameStart()
    {
        if (GetItemList().Count == 0)
        {
            UpdateItem(new PData_Item { ItemID = 100, Count = 1 });
            PutOnCharacterItem(100);
        }
    }

    public void AddPlayCount()
    {
        SetInt("PlayCount", GetInt("PlayCount", 0) + 1);
    }

    public int GetCoin()
    {
        return GetInt("Coin", 0);
    }

    public void SetCoin(int coin)
    {
        SetInt("Coin", coin);
    }

    public int GetBestScore()
    {
        return GetInt("BestScore", 0);
    }

    /// <summary>
    /// Keeps the higher of the stored and the given score.
    /// </summary>
    public void SetBestScore(int score)
    {
        if (score > GetBestScore())
        {
            SetInt("BestScore", score);
        }
    }

    public int GetHoney()
    {
        return GetInt("Honey", 0);
    }

    public void SetHoney(int honey)
    {
        SetInt("Honey", honey);
    }

    /// <summary>
    /// UTC ticks when the free coins are ready again; 0 when never set.
    /// </summary>
    public long GetFreeCoinTime()
    {
        string time = GetData("FreeCoinTime");
        return time == null ? 0 : long.Parse(time);
    }

    public void SetFreeCoinTime(long time)
    {
        SetData("FreeCoinTime", time.ToString());
    }

    public List<PData_Item> GetItemList()
    {
        string json = GetData("ItemList");
        return json == null ? new List<PData_Item>() : JsonReader.Deserialize<List<PData_Item>>(json);
    }

    /// <summary>
    /// Adds the item, or replaces the owned one with the same ItemID.
    /// </summary>
    public void UpdateItem(PData_Item item)
    {
        List<PData_Item> itemList = GetItemList();
        int index = itemList.FindIndex(i => i.ItemID == item.ItemID);
        if (index >= 0)
        {
            itemList[index] = item;
        }
        else
        {
            itemList.Add(item);
        }
        SetData("ItemList", JsonWriter.Serialize(itemList));
    }

    public int SelectCharacterItem()
    {
        return GetInt("CharacterItem", 100);
    }

    public void PutOnCharacterItem(int itemID)
    {
        SetInt("CharacterItem", itemID);
    }

    public int SelectFlagItem()
    {
        return GetInt("FlagItem", 0);
    }

    public void PutOnFlagItem(int itemID)
    {
        SetInt("FlagItem", itemID);
    }

    /// <summary>
    /// Null when nothing is stored under key.
    /// </summary>
    public string GetData(string key)
    {
        string path = "LocalData_" + (int)Singleton<AppSwitch>.Instance.AppID + ".es?tag=Data_" + key;
        return ES2.Exists(path) ? ES2.Load<string>(path + "&encrypt=true") : null;
    }

    public void SetData(string key, string data)
    {
        ES2.Save(data, "LocalData_" + (int)Singleton<AppSwitch>.Instance.AppID + ".es?tag=Data_" + key + "&encrypt=true");
    }

    private int GetInt(string key, int defaultValue)
    {
        string value = GetData(key);
        return value == null ? defaultValue : int.Parse(value);
    }

    private void SetInt(string key, int value)
    {
        SetData(key, value.ToString());
    }
}
