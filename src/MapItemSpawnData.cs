/*
 * Holds the array of map item spawn entries.
 */
using UnityEngine;

public class MapItemSpawnData
{
	public MapItemSpawnData_Item[] MapItemSpawn;
}
