/*
 * Records, as an Inspector value, which special item type this attack belongs to.
 */
using UnityEngine;

public class SpecialAttack : MonoBehaviour
{
    public WeaponManager.SpecialItemType specialItemType;

    public void Active_SpecialAttack()
    {
    }
}
