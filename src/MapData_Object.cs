/*
 * Type and prefab name set in the inspector, both stored as strings.
 */
using UnityEngine;

public class MapData_Object : MonoBehaviour
{
    public string Type;

    public string PrefabName;
}
