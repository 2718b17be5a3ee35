/*
 * Holds four container transforms for users, mobs, item points and heals.
 */
using UnityEngine;

public class Map_X : MonoBehaviour
{
    public Transform ListUser;
    public Transform ListMob;
    public Transform ListItemPoint;
    public Transform ListItemHeal;
}
