/*
 * Gate settings set in the inspector; ID is an int and every other field is a string.
 */
using UnityEngine;

public class MapData_Gate : MonoBehaviour
{
    public int ID;

    public string Speed;

    public string AILevel;

    public string AnimationPatternName;

    public string PrefabName;
}
