/*
 * Each frame moves this object part of the way toward the target, closing the gap faster as speed
 * grows.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Transform target;
	public float speed = 0.1f;

	void Start()
	{

	}

	void Update()
	{
        if (target != null)
        {
            transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * speed);
        }
    }
}
