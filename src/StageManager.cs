/*
 * Holds stage layout settings for the Inspector: a map anchor, a spawn position, a pan size, a
 * PlayMaker FSM reference and the current left or right direction.
 */
using UnityEngine;

public class StageManager : MonoBehaviour
{
    public enum DirType
    {
        Right,
        Left
    }

    public PlayMakerFSM ColorChangeManager;

    public Transform MapPos;
    public Vector3 MakePos = Vector3.zero;
    public float panSize = 3.0f;

    public DirType currentDirType = DirType.Left;

    public void Reset()
    {
    }

    public void SetMap_First()
    {
    }
}
