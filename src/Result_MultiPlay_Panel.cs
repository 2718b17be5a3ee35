/*
 * MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class Result_MultiPlay_Panel : MonoBehaviour
{
}
