/*
 * Turns pinch gestures or the mouse wheel into a target zoom value each frame and optionally
 * clamps it. A separate current value then eases toward that target and is written to the camera's
 * field of view or orthographic size. Zoom holds the multiplicative target, while currentZoom
 * trails it to smooth the change.
 */
using UnityEngine;
using Lean.Touch; // Needed for scaling, moving, and rotating (including inertia)

public class CameraSmoothZoom : MonoBehaviour
{
	/// <summary>The camera that will be zoomed.</summary>
	[Tooltip("The camera that will be zoomed")]
	public Camera Camera;

	/// <summary>Allows you to force rotation with a specific amount of fingers (0 = any).</summary>
	[Tooltip("Allows you to force rotation with a specific amount of fingers (0 = any)")]
	public int RequiredFingerCount;

	/// <summary>Ignore fingers with StartedOverGui?</summary>
	[Tooltip("Ignore fingers with StartedOverGui?")]
	public bool IgnoreGuiFingers = true;

	/// <summary>If you want the mouse wheel to simulate pinching then set the strength of it here.</summary>
	[Tooltip("If you want the mouse wheel to simulate pinching then set the strength of it here")]
	[Range(-1.0f, 1.0f)]
	public float WheelSensitivity;

	/// <summary>The current FOV/Size.</summary>
	[Tooltip("The current FOV/Size")]
	public float Zoom = 50.0f;

	/// <summary>Limit the FOV/Size?</summary>
	[Tooltip("Limit the FOV/Size?")]
	public bool ZoomClamp;

	/// <summary>The minimum FOV/Size we want to zoom to.</summary>
	[Tooltip("The minimum FOV/Size we want to zoom to")]
	public float ZoomMin = 10.0f;

	/// <summary>The maximum FOV/Size we want to zoom to.</summary>
	[Tooltip("The maximum FOV/Size we want to zoom to")]
	public float ZoomMax = 60.0f;

	/// <summary>How quickly the zoom reaches the target value.</summary>
	[Tooltip("How quickly the zoom reaches the target value")]
	public float Dampening = 10.0f;

	/// <summary>This stores the current position used when zooming (this eases into Zoom).</summary>
	private float currentZoom;

	protected virtual void OnEnable()
	{
		// Starting the eased value at the target avoids a visible slide when the component is
		// enabled.
		currentZoom = Zoom;
	}

	protected virtual void LateUpdate()
	{
		// Get the fingers we want to use
		var fingers = LeanTouch.GetFingers(IgnoreGuiFingers, RequiredFingerCount);

		// Calculate the scaling of all fingers
		var pinchScale = LeanGesture.GetPinchRatio(fingers, WheelSensitivity);

		// Scale the current zoom value by the pinch value
		Zoom *= pinchScale;

		// Clamp it?
		if (ZoomClamp == true)
		{
			// Only the target is clamped, but because currentZoom moves toward it, currentZoom
			// stays inside the range once it starts there.
			Zoom = Mathf.Clamp(Zoom, ZoomMin, ZoomMax);
		}

		// Get t required to make a smooth lerp
		var factor = LeanTouch.GetDampenFactor(Dampening, Time.deltaTime);

		// Dampen the zoom value over time and store the current playback position
		currentZoom = Mathf.Lerp(currentZoom, Zoom, factor);

		// Update enabled zoom method with our zoomed value
		SetZoom(currentZoom);
	}

	/// <summary>
	/// The same number is degrees of view for a perspective camera and half-height in world units
	/// for an orthographic one, so the limits must suit the camera's mode.
	/// </summary>
	protected void SetZoom( float current )
	{
		if (Camera.orthographic == true)
		{
			Camera.orthographicSize = current;
		}
		else
		{
			Camera.fieldOfView = current;
		}
	}
}
