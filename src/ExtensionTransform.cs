/*
 * Transform helpers for the 2D battle view.
 */
using UnityEngine;

public static class ExtensionTransform
{
    /// <summary>
    /// Turns the transform about the given axis (world z when not given, so it stays on the x/y
    /// plane) so that its right side points at the target as seen along that axis. Around z a
    /// target straight above gives 90 degrees; around y a target on the left turns it by 180
    /// degrees, which flips it. A target on the axis itself leaves the rotation as it is.
    /// </summary>
    public static void LookAt2D(this Transform transform, Vector3 target, Vector3 axis)
    {
        if (axis.sqrMagnitude <= 0f)
        {
            axis = Vector3.forward;
        }

        axis = axis.normalized;
        Vector3 direction = target - transform.position;
        direction -= axis * Vector3.Dot(axis, direction);
        Vector3 reference = Vector3.right - axis * Vector3.Dot(axis, Vector3.right);
        if (reference.sqrMagnitude <= 0.000001f)
        {
            reference = Vector3.up - axis * Vector3.Dot(axis, Vector3.up);
        }

        if (direction.sqrMagnitude <= 0.000001f)
        {
            return;
        }

        float angle = Mathf.Atan2(Vector3.Dot(Vector3.Cross(reference, direction), axis), Vector3.Dot(reference, direction)) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, axis);
    }

    public static void LookAt2D(this Transform transform, Vector3 target)
    {
        LookAt2D(transform, target, Vector3.forward);
    }
}
