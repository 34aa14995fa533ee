// Stand-in for the "Debug Drawing Extension" asset: debug drawing, which draws nothing here (nothing is rendered).
using UnityEngine;

public static class DebugExtension
{
    public static void DrawPoint(Vector3 position, Color color, float scale = 1.0f)
    {
    }
}
