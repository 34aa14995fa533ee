/*
 * Points a UI arrow in the direction of a joystick input. MoveJoy places the arrow 64 units from
 * the centre along the normalised input and sets its z rotation from the angle to straight up.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoJoy : MonoBehaviour
{
    public GameObject _arrow;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void MoveJoy(Vector2 _posMove)
    {
        var cal_pos = _posMove.normalized; 
        _arrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(64 * cal_pos.x, 64*cal_pos.y);
        _arrow.transform.GetComponent<RectTransform>().Rotate(new Vector3(0,0,Vector2.Angle(Vector2.zero, 
            new Vector2(cal_pos.x, cal_pos.y))));
        Vector2 vector1 = Vector2.up;
        Vector2 vector2 = cal_pos;
        if (vector2 == Vector2.zero)
        {
            return;
        }
        // This gives the angle from up in degrees, negated when x is positive. For example, input
        // (1,1) normalises to (0.707,0.707), the dot is 0.707 and acos gives 45, so the result is
        // -45 and the arrow turns clockwise toward the upper right.
        float dot = Vector2.Dot(vector1, vector2);
        dot /= vector1.magnitude * vector2.magnitude;
        float rad = Mathf.Acos(dot);
        float result = rad * 180 / 3.1415927f;
        if (vector2.x > 0)
        {
            result *= -1;
        }
        Debug.Log(result);
        // Setting eulerAngles replaces any rotation applied by Rotate above.
        _arrow.transform.eulerAngles = new Vector3(0,0, result );
    }
    float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        Vector2 diference = vec2 - vec1;
        float sign = (vec2.y < vec1.y) ? -1.0f : 1.0f;
        return Vector2.Angle(Vector2.right, diference) * sign;
    }
}
