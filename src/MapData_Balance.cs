/*
 * Level and minimum rescue count, set in the inspector, both stored as strings.
 */
using UnityEngine;

public class MapData_Balance : MonoBehaviour
{
    public string Level;

    public string MinimumRescueCount;
}
