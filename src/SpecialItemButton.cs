using UnityEngine;

/// <summary>
/// Holds the icon objects for the MachineGun, Bazzoka and Bomb special items.
/// </summary>
public class SpecialItemButton : MonoBehaviour
{

    /// <summary> 머신건 버튼 </summary>
    public GameObject MachineGunIcon;

    /// <summary> 바주카 버튼 </summary>
    public GameObject BazzokaIcon;

    /// <summary> 보너스폭탄 버튼 </summary>
    public GameObject BombIcon;
}
