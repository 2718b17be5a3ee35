/*
 * Holds one Transform reference, HammerPoint, for other code to read.
 */
using UnityEngine;
using MiniGame;
using DG.Tweening;

public class Item_Hammer : MonoBehaviour {
	public Transform HammerPoint;
}
