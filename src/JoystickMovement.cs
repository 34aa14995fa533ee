/*
 * Rotates an arrow to point along a joystick direction, showing it while a move runs and hiding it
 * afterwards.
 */
using UnityEngine;

public class JoystickMovement : MonoBehaviour
{
	public GameObject _arrow;

	public void MoveJoy(Vector2 _posMove)
	{
		Vector2 _posFrom = _posMove.normalized;
		Vector2 _posTo = Vector2.up;
		float angle = Vector2.Dot(_posTo, _posFrom);
		angle = angle / (_posTo.magnitude * _posFrom.magnitude);
		float angle2 = Mathf.Acos(angle);
		angle2 *= 180 / Mathf.PI;
		// Acos only yields 0–180, so rightward input is negated: (1,0) gives 90, then -90, turning
		// the arrow clockwise.
		if (_posFrom.x > 0)
			angle2 *= -1;
		_arrow.transform.eulerAngles = new Vector3(0, 0, angle2);
	}

	public void StartMove()
	{
		_arrow.SetActive(true);
	}

	public void EndMove()
	{
		_arrow.SetActive(false);
	}
}
