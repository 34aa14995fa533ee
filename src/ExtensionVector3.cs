/*
 * Vector3 helpers for approximate equality, random placement inside a Bound2D, and testing
 * containment in a circle.
 */
using UnityEngine;
using TelraNor.Util;

public static class ExtensionVector3
{
    public static bool Compare(this Vector3 v1, Vector3 v2, double epsilon = 0.0001)
    {
        // Epsilon is compared with the squared distance, so the default 0.0001 allows a distance
        // of about 0.01.
        return Vector3.SqrMagnitude(v1 - v2) <= epsilon;
    }

    public static Vector3 RandomInBound2D(this Vector3 v, Bound2D bound)
    {
        float x = Random.Range(bound.XLow, bound.XHigh);
        float y = Random.Range(bound.YLow, bound.YHigh);

        // Only x and y are replaced; z keeps the incoming value.
        v.x = x;
        v.y = y;

        return v;
    }

    public static bool InsideCircle(this Vector3 v, Vector3 center, float radius)
    {
        return Vector3.SqrMagnitude(v - center) <= radius * radius;
    }
}
