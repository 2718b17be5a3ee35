/*
 * One spawn entry: map item key, regeneration time and count.
 */
using UnityEngine;

public class MapItemSpawnData_Item
{
	
	public string MapItem_Key;
	public float RegenerationTime;//(단위:초)
	public int Count;
	
}
