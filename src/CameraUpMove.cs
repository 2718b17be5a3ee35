/*
 * Lets a camera ride along with a moving character. StartFollow makes Camera_0 a child of this
 * object, and Follow sets both this object's x and z to the average of the mover's x and z.
 * StopFollow returns the camera to Gameplay_3D and zeroes this object's offset.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using UniRx;

public class CameraUpMove : MonoBehaviour
{
	public Transform CharacterMover;
	public Transform Camera_0;
	public Transform Gameplay_3D;

	private float calc;

	void Start()
	{

	}

	public void StartFollow()
	{
		Camera_0.SetParent(this.transform);
		Follow();
	}

	public void Follow()
	{
		calc = (CharacterMover.position.x + CharacterMover.position.z) / 2;
		transform.localPosition = new Vector3(calc, 0, calc);
	}


	public void StopFollow()
	{
		Camera_0.SetParent(Gameplay_3D);
		transform.localPosition = new Vector3(0, 0, 0);
    }
}
