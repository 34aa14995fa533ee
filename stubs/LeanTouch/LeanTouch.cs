// Stand-in for Lean Touch (Lean.Touch): no screen, so there are no fingers; a tap can be delivered with RaiseFingerTap.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public int Index;
        public Vector2 ScreenPosition;
        public bool StartedOverGui;
    }

    public class LeanTouch : MonoBehaviour
    {
        public static event Action<LeanFinger> OnFingerTap;

        private static readonly List<LeanFinger> fingers = new List<LeanFinger>();

        // The fingers touching the screen (none here), filtered as asked.
        public static List<LeanFinger> GetFingers(bool ignoreGuiFingers, int requiredFingerCount = 0)
        {
            var result = new List<LeanFinger>();
            foreach (var finger in fingers)
            {
                if (ignoreGuiFingers && finger.StartedOverGui) continue;
                result.Add(finger);
            }
            if (requiredFingerCount > 0 && result.Count != requiredFingerCount)
            {
                result.Clear();
            }
            return result;
        }

        // The share of the remaining distance to cover this frame when easing with the given dampening.
        public static float GetDampenFactor(float dampening, float deltaTime)
        {
            if (dampening < 0.0f) return 1.0f;
            return 1.0f - (float)Math.Exp(-dampening * deltaTime);
        }

        public static void RaiseFingerTap(LeanFinger finger)
        {
            if (OnFingerTap != null) OnFingerTap(finger);
        }
    }

    public static class LeanGesture
    {
        // Pinch scale of the fingers this frame: 1 (no change) unless two or more fingers move (never here).
        public static float GetPinchRatio(List<LeanFinger> fingers, float wheelSensitivity = 0.0f)
        {
            return 1.0f;
        }
    }
}
