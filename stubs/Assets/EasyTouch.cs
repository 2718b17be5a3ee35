// Stand-in for EasyTouch: the static drag events and the Gesture they carry. The host raises
// them for the player's drags; positions are screen points, which the stand-in camera maps one to
// one onto the world.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public GameObject pickedObject;
        public Vector2 position;
        public Vector3 GetTouchToWorldPoint(Camera cam, Vector3 worldPosition) => new Vector3(position.x, position.y, worldPosition.z);
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void DragStartHandler(Gesture gesture);
        public delegate void DragHandler(Gesture gesture);
        public delegate void DragEndHandler(Gesture gesture);
        public static event DragStartHandler On_DragStart;
        public static event DragHandler On_Drag;
        public static event DragEndHandler On_DragEnd;

        public static void RaiseDragStart(Gesture g) => On_DragStart?.Invoke(g);
        public static void RaiseDrag(Gesture g) => On_Drag?.Invoke(g);
        public static void RaiseDragEnd(Gesture g) => On_DragEnd?.Invoke(g);
        internal static void Clear() { On_DragStart = null; On_Drag = null; On_DragEnd = null; }
    }
}
