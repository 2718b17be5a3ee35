/*
 * Holds an array of flag GameObjects and nothing else.
 */
using System;
using UnityEngine;

public class FlagManager : MonoBehaviour {

    public GameObject[] Flags;
}
