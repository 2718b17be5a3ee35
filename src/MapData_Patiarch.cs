/*
 * One speed value set in the inspector, stored as a string.
 */
using UnityEngine;

public class MapData_Patiarch : MonoBehaviour
{
    public string Speed;
}
