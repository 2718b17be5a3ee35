using UnityEngine;
using PathologicalGames;
using Parabox.Stl;
using Drawing;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using DarkTonic.MasterAudio;

/// <summary>
/// Has no behaviour; Start and Update do nothing.
/// </summary>
public class GateAI : MonoBehaviour {

	// Use this for initialization
	private void Start () {
	}

	// Update is called once per frame
	private void Update () {
	}
}
