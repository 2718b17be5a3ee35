/*
 * Plain classes with public fields that lay out map and gate-pattern data for JSON.
 * MapToJSONConverter only holds a JSON string. Map entries keep their numbers as strings, like the
 * MapData components, while gate patterns use numeric types.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapToJSONConverter : MonoBehaviour
{
	public string JSONString;
}

public class JSON_GatePattern
{
	public JSON_GatePattern_Pattern[] gate_pattern;
}

public class JSON_GatePattern_Pattern
{
	public int ID;
	public float Size;
	public float Time;
	public int MoveType;
	public float AI_Speed;
	public float AI_Time;
	public JSON_Vector3[] MoveList;
}

public class JSON_Map
{
	/// <summary>
	/// One list for each kind of map entry.
	/// </summary>
	public List<JSON_Map_Balance> balances;
	public List<JSON_Map_Gate> gates;
	public List<JSON_Map_Object> objects;
	public List<JSON_Map_Native> natives;
	public List<JSON_Map_Patriarch> patriarchs;
}

public class JSON_Map_Balance
{
	public string Level;

	public string MinimumRescueCount;
}

public class JSON_Map_Gate
{
	public string ID;

	public string Speed;

	public string AILevel;

	public string AnimationPatternName;

	public string PrefabName;

	public JSON_Vector3 Position;
}


public class JSON_Map_Object
{
	public string Type;

	public string PrefabName;

	public JSON_Vector3 Position;

	public JSON_Vector3 Scale;

	public JSON_Vector3 Rotation;
}

public class JSON_Map_Native
{
	public string Speed;

	public string PrefabName;

	public JSON_Vector3 Position;
}

public class JSON_Map_Patriarch
{
	public string Speed;

	public JSON_Vector3 Position;
}

/// <summary>
/// Plain float triple used for positions, scales and rotations so they can be written as JSON
/// fields.
/// </summary>
public class JSON_Vector3
{
	public float x;
	public float y;
	public float z;
}
