/*
 * Holds level, health bar and XP UI references; SetValues is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatus : MonoBehaviour
{
    public Text LV_Value;
    public Image HealthBar_Gauge;
    public Text XP_Value;

    public void SetValues()
    {
    }
}
