using UnityEngine;

/// <summary>
/// The battle joystick in the kind the settings choose (GameManager.joystickType): 0 a fixed
/// joystick, 1 a floating one that appears where the thumb touches.
/// </summary>
public class HybirdJoystick : MonoBehaviour
{
    public GameObject joystickFixed;
    public GameObject joystickFloating;

    void Start()
    {
        RefreshJoystick();
    }

    public void RefreshJoystick()
    {
        bool floating = GameManager.joystickType == 1;
        if (joystickFixed != null)
        {
            joystickFixed.SetActive(!floating);
        }
        if (joystickFloating != null)
        {
            joystickFloating.SetActive(floating);
        }
    }
}
