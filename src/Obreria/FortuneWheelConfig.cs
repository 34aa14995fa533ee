using UnityEngine;

namespace Obreria
{
    /// <summary>
    /// The shared settings of the prize wheels (LuckyCircle, SpineWheelEvent): the slices, how
    /// many full turns a spin makes, how long it lasts, how it slows down, and the tick sound.
    /// </summary>
    public class FortuneWheelConfig
    {
        private static FortuneWheelConfig instance;

        public static FortuneWheelConfig Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FortuneWheelConfig();
                }
                return instance;
            }
        }

        /// <summary>The slices of the wheel, in order; the wheels lay out one LuckyChild per slice.</summary>
        public string[] prizes = new string[12]
        {
            "prize0", "prize1", "prize2", "prize3", "prize4", "prize5",
            "prize6", "prize7", "prize8", "prize9", "prize10", "prize11"
        };

        /// <summary>Full turns of a spin before it stops on its slice.</summary>
        public float speedMultiplier = 5f;

        /// <summary>Seconds a spin lasts.</summary>
        public float duration = 5f;

        /// <summary>Share of the spin's angle covered at a share of its time: fast, then slowing down.</summary>
        public WheelCurve animationCurve = new WheelCurve();

        /// <summary>The tick when a pin passes the pointer (a sound asset; none in this build).</summary>
        public AudioClip tingSound;

        /// <summary>Ease-out curve of a spin: Evaluate(0) = 0, Evaluate(1) = 1.</summary>
        public class WheelCurve
        {
            public float Evaluate(float time)
            {
                float t = Mathf.Clamp01(time);
                float rest = 1f - t;
                return 1f - rest * rest * rest;
            }
        }
    }
}
