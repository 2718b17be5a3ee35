/*
 * Shows or hides the TargetIcon, calling SetActive only when the icon's active state actually
 * needs to change.
 */
using UnityEngine;

public class TargetController : MonoBehaviour
{
    public GameObject TargetIcon;
    public void EnableTarget()
    {
        if (!TargetIcon.activeSelf)
        {
            TargetIcon.SetActive(true);
        }
    }
    public void DisableTarget()
    {
        if (TargetIcon.activeSelf)
        {
            TargetIcon.SetActive(false);
        }
    }
}
