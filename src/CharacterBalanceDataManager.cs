/*
 * Turns balance-data JSON strings into typed objects. Every getter looks up one key in
 * BalanceDataManager, deserializes the result with JsonFx into the matching class, and returns
 * null when the key yields no string. Keys are either fixed names or a prefix joined with numeric
 * ids.
 */
using UnityEngine;
using JsonFx;
using JsonFx.Json;

public class CharacterBalanceDataManager : Singleton<CharacterBalanceDataManager>
{
	protected CharacterBalanceDataManager(){}

	/// <summary>
	/// Reads the MobSpawn entry into an array of mob keys, each with a regeneration time and a
	/// count.
	/// </summary>
	public MobItemSpawnData GetData_MobSpawn()
	{
		MobItemSpawnData re = null;
		string keyDataJson = Singleton<BalanceDataManager>.Instance.GetData("MobSpawn");
		
		// A missing entry leaves re null instead of throwing, so callers must check for null.
		if(keyDataJson != null)
		{
			re =JsonReader.Deserialize<MobItemSpawnData>(keyDataJson);
		}
		
		return re;
	}

	public MapItemSpawnData GetData_MapItemSpawn()
	{
		MapItemSpawnData re = null;
		string keyDataJson = Singleton<BalanceDataManager>.Instance.GetData("MapItemSpawn");
		
		if(keyDataJson != null)
		{
			re = JsonReader.Deserialize<MapItemSpawnData>(keyDataJson);
		}
		
		return re;
	}

	public ItemBalanceData_MapItem GetData_MapItem(int mapItem)
	{
		ItemBalanceData_MapItem re = null;
		// The key joins the id to the prefix, e.g. id 3 reads MapItem_3.
		string keyDataJson = Singleton<BalanceDataManager>.Instance.GetData("MapItem_" + mapItem);
		
		if(keyDataJson != null)
		{
			re = JsonReader.Deserialize<ItemBalanceData_MapItem>(keyDataJson);
		}
		
		return re;
	}
	
	public MobBalanceData GetData_MobBalance(int mobID)
	{
		MobBalanceData re = null;
		// Mob ids map to keys such as Mob_7.
		string keyDataJson = Singleton<BalanceDataManager>.Instance.GetData("Mob_" + mobID);
		
		if(keyDataJson != null)
		{
			re = JsonReader.Deserialize<MobBalanceData>(keyDataJson);
		}
		
		return re;
	}
	
	public CharacterBalanceData_CharacterBase GetData_CharacterBase(int characterID)
	{
		CharacterBalanceData_CharacterBase re = null;
		string keyDataJson = Singleton<BalanceDataManager>.Instance.GetData("Character_" + characterID);
		
		if(keyDataJson != null)
		{
			re = JsonReader.Deserialize<CharacterBalanceData_CharacterBase>(keyDataJson);
		}
		
		return re;
	}
	
	public CharacterBalanceData_CharacterStatus GetData_CharacterStatus(int characterID,int level)
	{
		CharacterBalanceData_CharacterStatus re = null;
		// Status is keyed per character and level, e.g. character 2 at level 5 reads
		// Character_2_5, which is separate from the Character_2 base entry.
		string keyDataJson = Singleton<BalanceDataManager>.Instance.GetData("Character_"+characterID+"_"+level);
		
		if(keyDataJson != null)
		{
			re = JsonReader.Deserialize<CharacterBalanceData_CharacterStatus>(keyDataJson);
		}
		
		return re;
	}
	
	
	public CharacterBalanceData_Dash GetData_Dash()
	{
		CharacterBalanceData_Dash re = null;
		string keyDataJson = Singleton<BalanceDataManager>.Instance.GetData("Dash");
		
		if(keyDataJson != null)
		{
			re = JsonReader.Deserialize<CharacterBalanceData_Dash>(keyDataJson);
		}
		
		return re;
	}

	public BalanceData_StartBuff GetStartBuff()
	{
		BalanceData_StartBuff re = null;
		string keyDataJson = Singleton<BalanceDataManager>.Instance.GetData("StartBuff");

		if(keyDataJson != null)
		{
			re = JsonReader.Deserialize<BalanceData_StartBuff>(keyDataJson);
		}

		return re;
	}

	public BalanceData_InGameRewardGold GetinGameRewardGold()
	{
		BalanceData_InGameRewardGold re = null;
		string keyDataJson = Singleton<BalanceDataManager>.Instance.GetData("inGameRewardGold");

		if(keyDataJson != null)
		{
			re = JsonReader.Deserialize<BalanceData_InGameRewardGold>(keyDataJson);
		}

		return re;
	}


    public BalanceData_PlayerCount GetPlayerCount()
    {
        BalanceData_PlayerCount re = null;
        // Reads the user and AI counts from the PlayerCount entry.
        string keyDataJson = Singleton<BalanceDataManager>.Instance.GetData("PlayerCount");

        if (keyDataJson != null)
        {
            re = JsonReader.Deserialize<BalanceData_PlayerCount>(keyDataJson);
        }

        return re;
    }
}
