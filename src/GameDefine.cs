/*
 * Defines the Tag enum with explicit values 0 to 4.
 */
using UnityEngine;

public class GameDefine {
    public enum Tag {
        None = 0,
        Mob = 1,
        AI = 2,
        Player = 3,
        OtherPlayer = 4
    }

}
