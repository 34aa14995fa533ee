// Stand-in for Easy Touch 5 (HedgehogTeam.EasyTouch) and Easy Touch Controls (ETCJoystick): gestures and the
// joystick's move events. Nothing reads a real screen: the Raise* methods deliver a touch or swipe to the handlers.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        public int fingerIndex;
        public Vector2 position;
        public bool isOverGui;
        public GameObject pickedUIElement;
    }

    public class Gesture : BaseFinger
    {
        public EasyTouch.SwipeDirection swipe;
    }

    public class EasyTouch : MonoBehaviour
    {
        public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other, All }

        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchDownHandler On_TouchDown;
        public static event TouchUpHandler On_TouchUp;
        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;

        // A touch: start, one held frame, release.
        public static void RaiseTouch(Gesture gesture)
        {
            if (On_TouchStart != null) On_TouchStart(gesture);
            if (On_TouchDown != null) On_TouchDown(gesture);
            if (On_TouchUp != null) On_TouchUp(gesture);
        }

        // A swipe: start, move, end, in the gesture's swipe direction.
        public static void RaiseSwipe(Gesture gesture)
        {
            if (On_SwipeStart != null) On_SwipeStart(gesture);
            if (On_Swipe != null) On_Swipe(gesture);
            if (On_SwipeEnd != null) On_SwipeEnd(gesture);
        }
    }
}

public class ETCJoystick : MonoBehaviour
{
    [Serializable] public class OnMoveStartHandler : UnityEvent { }
    [Serializable] public class OnMoveHandler : UnityEvent<Vector2> { }
    [Serializable] public class OnMoveEndHandler : UnityEvent { }

    public OnMoveStartHandler onMoveStart = new OnMoveStartHandler();
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();

    // The stick's current direction (zero at rest).
    public Vector2 axisValue { get; private set; }

    // Moves the stick: onMoveStart when it leaves rest, then onMove with the direction.
    public void Move(Vector2 direction)
    {
        if (axisValue == Vector2.zero && direction != Vector2.zero)
        {
            onMoveStart.Invoke();
        }
        axisValue = direction;
        onMove.Invoke(direction);
    }

    // Lets the stick go back to rest: onMoveEnd.
    public void Release()
    {
        axisValue = Vector2.zero;
        onMoveEnd.Invoke();
    }
}
