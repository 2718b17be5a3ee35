/*
 * Defines the special item types, with None as the default, and links to the special item button
 * icons.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    public enum SpecialItemType
    {
        None,
        MachineGun,
        Bazzoka,
        Bomb
    }

    public SpecialItemButton specialItemButton;
    
}
