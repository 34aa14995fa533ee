// Stand-in for Lean Touch (Lean.Touch): no screen, so there are no fingers and no tap is ever raised.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
    }

    public class LeanTouch : MonoBehaviour
    {
        public static event Action<LeanFinger> OnFingerTap;

        // The fingers touching the screen: none here, whatever the filter.
        public static List<LeanFinger> GetFingers(bool ignoreGuiFingers, int requiredFingerCount = 0)
        {
            return new List<LeanFinger>();
        }

        // The share of the remaining distance to cover this frame when easing with the given dampening.
        public static float GetDampenFactor(float dampening, float deltaTime)
        {
            if (dampening < 0.0f) return 1.0f;
            return 1.0f - (float)Math.Exp(-dampening * deltaTime);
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
