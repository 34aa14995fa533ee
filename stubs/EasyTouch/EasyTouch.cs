// Stand-in for Easy Touch 5 (HedgehogTeam.EasyTouch) and Easy Touch Controls (ETCJoystick): gestures and the
// joystick's move events. Nothing reads a real screen, so no touch, swipe or stick move is ever raised.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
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
}
