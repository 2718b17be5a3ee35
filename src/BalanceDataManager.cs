using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// The game's balance values, shipped as the data file Resources/BalanceData.json.
/// </summary>
public class BalanceDataManager : Singleton<BalanceDataManager>
{
    private Dictionary<string, object> balanceData;

    protected BalanceDataManager() { }

    /// <summary>
    /// The value for key as text (a table comes back as its JSON), or null when the key is missing.
    /// </summary>
    public string GetData(string key)
    {
        if (balanceData == null)
        {
            balanceData = JsonReader.Deserialize<Dictionary<string, object>>(Resources.Load<TextAsset>("BalanceData").text);
        }

        object value;
        if (!balanceData.TryGetValue(key, out value) || value == null)
        {
            return null;
        }
        return value as string ?? JsonWriter.Serialize(value);
    }

    /// <summary>
    /// True the first time it is asked for key on a given day, false after that until the next day.
    /// </summary>
    public bool CheckDaily(string key)
    {
        string today = DateTime.Now.ToString("yyyyMMdd");
        if (today.Equals(Singleton<LocalDataManager>.Instance.GetData("Daily_" + key)))
        {
            return false;
        }
        Singleton<LocalDataManager>.Instance.SetData("Daily_" + key, today);
        return true;
    }
}
