/*
 * Speed and prefab name set in the inspector, both stored as strings.
 */
using UnityEngine;

public class MapData_Native : MonoBehaviour
{
    public string Speed;

    public string PrefabName;
}
