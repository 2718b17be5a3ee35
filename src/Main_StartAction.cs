/*
 * MonoBehaviour whose Start and Update methods are both empty.
 */
using UnityEngine;
using DG.Tweening;

public class Main_StartAction : MonoBehaviour
{
	void Start()
	{
		
	}

	void Update()
	{
		
	}
}
