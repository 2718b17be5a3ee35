/*
 * An empty MonoBehaviour, usable only as a marker component on an object.
 */
using UnityEngine;

public class TouchEvent : MonoBehaviour
{
}
