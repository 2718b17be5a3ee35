/*
 * Turns EasyTouch drags that begin on this object into calls on a BallArrowView, but only while
 * the game timeline is in ReadyShoot. Drag start records the finger and the world start point.
 * Each drag update passes the distance and the start-minus-current offset, and drag end hides the
 * ball. Handlers are attached on enable and detached on disable or destroy.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class TouchDrag : MonoBehaviour
{
    public BallArrowView ballArrowView;
    public Camera camera2D;

    /// <summary>
    /// Finger that began the drag; On_Drag ignores other fingers, but On_DragEnd does not check it.
    /// </summary>
    int fingerIndex;
    Vector3 srcPosition;
    Vector3 destPosition;
    /// <summary>
    /// Start minus current point, so it points from the finger back toward the start: start (0,0)
    /// and finger (2,1) give (-2,-1).
    /// </summary>
    Vector3 deltaPosition;

    #region # MonoBehaviour #
    void OnEnable()
    {
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragStart += On_DragStart;
        EasyTouch.On_DragEnd += On_DragEnd;
    }

    void OnDisable()
    {
        // Detaching here keeps the static EasyTouch events from calling a disabled component, and
        // OnEnable subscribes again when it is re-enabled.
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }
    #endregion

    void UnsubscribeEvent()
    {
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragStart -= On_DragStart;
        EasyTouch.On_DragEnd -= On_DragEnd;
    }

    #region # EasyTouch Method #
    void On_DragStart(Gesture gesture)
    {
        if (gesture.pickedObject == this.gameObject)
        {
            fingerIndex = gesture.fingerIndex;

            // Projects the touch into world space through camera2D, using the object's position as
            // the reference point.
            Vector3 startPosition = gesture.GetTouchToWorldPoint(camera2D, gesture.pickedObject.transform.position);
            srcPosition = startPosition;
            // Cleared so a new drag does not start with the offset left by the previous one.
            deltaPosition = Vector3.zero;

            if (Singleton<GameTimelineManager>.Instance.rxPropertyGamePlayState.Value == GameTimelineManager.GamePlayState.ReadyShoot)
            {
                ballArrowView.ShowBall(srcPosition);
            }
        }
    }

    void On_Drag(Gesture gesture)
    {
        if (gesture.pickedObject == this.gameObject &&
            fingerIndex == gesture.fingerIndex) 
        {
            Vector3 position = gesture.GetTouchToWorldPoint(camera2D, gesture.pickedObject.transform.position);
            destPosition = position;
            deltaPosition = srcPosition - destPosition;

            if (Singleton<GameTimelineManager>.Instance.rxPropertyGamePlayState.Value == GameTimelineManager.GamePlayState.ReadyShoot)
            {
                // The distance is the length of the offset, so the view gets the size and the
                // direction as separate values.
                ballArrowView.DragBall(Vector3.Distance(srcPosition, destPosition), deltaPosition);
            }
        }
    }

    void On_DragEnd(Gesture gesture)
    {
        if (gesture.pickedObject == this.gameObject) 
        {
            Vector3 position = gesture.GetTouchToWorldPoint(camera2D, gesture.pickedObject.transform.position);
            destPosition = position;
            deltaPosition = srcPosition - destPosition;

            if (Singleton<GameTimelineManager>.Instance.rxPropertyGamePlayState.Value == GameTimelineManager.GamePlayState.ReadyShoot)
            {
                // Only hides the ball; the final offset stays in the fields.
                ballArrowView.HideBall();
            }
        }
    }
    #endregion
}
