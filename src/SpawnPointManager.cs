/*
 * Returns a random spawn position for users, mobs, heal kits or point items, each drawn from the
 * children of one list transform on the loaded map. The map is found by the object name
 * "LoadedMap" on first use and cached in LoadedMap for later calls. Every result keeps the chosen
 * child's x and z and forces y to 1.
 */
using UnityEngine;

public class SpawnPointManager : MonoBehaviour
{
    public Map_X LoadedMap;

    public Vector3 GetUserPoint_WorldPosition()
    {
        // If no object named "LoadedMap" exists, Find returns null and the GetComponent call
        // throws.
        if (LoadedMap == null)
        {
            LoadedMap = GameObject.Find("LoadedMap").GetComponent<Map_X>();
        }

        Vector3 localVector = Vector3.zero;
        // Random.Range with int bounds excludes the maximum, so the index runs from 0 to
        // childCount-1; an empty list gives index 0, and GetChild then throws.
        localVector = LoadedMap.ListUser.GetChild(Random.Range(0, LoadedMap.ListUser.childCount)).position;
        // Height is fixed at 1: a child at (4, 0.2, -7) yields (4, 1, -7).
        localVector = new Vector3(localVector.x, 1, localVector.z);
        return localVector;
    }

    public Vector3 Get_MobPoint_WorldPosition()
    {
        if (LoadedMap == null)
        {
            LoadedMap = GameObject.Find("LoadedMap").GetComponent<Map_X>();
        }

        Vector3 localVector = Vector3.zero;
        localVector = LoadedMap.ListMob.GetChild(Random.Range(0, LoadedMap.ListMob.childCount)).position;
        localVector = new Vector3(localVector.x, 1, localVector.z);
        return localVector;
    }

    public Vector3 Get_HealKit_WorldPosition()
    {
        if (LoadedMap == null)
        {
            LoadedMap = GameObject.Find("LoadedMap").GetComponent<Map_X>();
        }

        Vector3 localVector = Vector3.zero;
        localVector = LoadedMap.ListItemHeal.GetChild(Random.Range(0, LoadedMap.ListItemHeal.childCount)).position;
        localVector = new Vector3(localVector.x, 1, localVector.z);
        return localVector;
    }

    public Vector3 Get_StarPoint_WorldPosition()
    {
        if (LoadedMap == null)
        {
            LoadedMap = GameObject.Find("LoadedMap").GetComponent<Map_X>();
        }

        Vector3 localVector = Vector3.zero;
        localVector = LoadedMap.ListItemPoint.GetChild(Random.Range(0, LoadedMap.ListItemPoint.childCount)).position;
        localVector = new Vector3(localVector.x, 1, localVector.z);
        return localVector;
    }
}
