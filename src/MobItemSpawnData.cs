/*
 * Shape of the MobSpawn balance JSON: a key, regeneration time and count for each mob.
 */
using UnityEngine;

public class MobItemSpawnData
{
	public MobItemSpawnData_Item[] MobSpawn;
}

public class MobItemSpawnData_Item
{
	public string Mob_Key;

	public float RegenerationTime;
	
	public int Count;
}
