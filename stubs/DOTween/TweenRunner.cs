// Stand-in for DOTween (DG.Tweening): the runner that steps every live tween once per simulated frame
// (on StandIn.Engine.Ticked) and drops them all on StandIn.Engine.Resetting; plus the value "lanes" a tween moves.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenRunner()
        {
            StandIn.Engine.Ticked += Tick;
            StandIn.Engine.Resetting += Drop;
        }

        /// <summary>Kills every tween (no callbacks).</summary>
        private static void Drop()
        {
            foreach (Tween t in tweens)
            {
                t.active = false;
            }
            tweens.Clear();
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        internal static List<Tween> Live
        {
            get { return tweens; }
        }

        private static void Tick()
        {
            float scaled = Time.deltaTime;
            float unscaled = Time.unscaledDeltaTime;
            // Tweens made during this step (in callbacks) start on the next frame.
            Tween[] now = tweens.ToArray();
            for (int i = 0; i < now.Length; i++)
            {
                try
                {
                    now[i].Step(now[i].independentUpdate ? unscaled : scaled);
                }
                catch (Exception e)
                {
                    // e.g. a tween made on a missing (null) target: it is killed and the others go on
                    now[i].active = false;
                    Debug.LogWarning("DOTween: a tween was killed after an error: " + e.Message);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        /// <summary>Runs a tween callback; an exception in it is logged and does not stop the other tweens.</summary>
        internal static void Call(TweenCallback callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>Eased progress for linear progress t in [0,1]; 0 and 1 map to themselves.</summary>
        internal static float Evaluate(Ease ease, float t, float overshoot)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.OutQuad: return t * (2f - t);
                case Ease.OutQuart: { float u = 1f - t; return 1f - u * u * u * u; }
                case Ease.InBack: return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((overshoot + 1f) * u + overshoot) + 1f; }
                case Ease.OutBounce: return Bounce(t);
                default: return t;
            }
        }

        private static float Bounce(float t)
        {
            const float k = 7.5625f;
            if (t < 1f / 2.75f) return k * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return k * t * t + 0.984375f;
        }

        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t)); }
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t)); }
        internal static Color Lerp(Color a, Color b, float t) { return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t)); }
    }

    /// <summary>What a tween moves: captures its start when the tween starts, applies eased progress 0..1.</summary>
    internal abstract class TweenLane
    {
        /// <summary>Reads the start value; with from, the given value becomes the start and the current one the end.</summary>
        internal abstract void Capture(bool from);
        internal abstract void Apply(float t);
        /// <summary>Length of the whole change (for speed-based tweens).</summary>
        internal virtual float Distance() { return 0f; }
    }

    /// <summary>A lane over one value read and written through a getter and a setter.</summary>
    internal sealed class ValueLane<T> : TweenLane
    {
        private readonly Func<T> get;
        private readonly Action<T> set;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, float> distance;
        private readonly T given;
        private readonly bool fixedStart;
        private readonly T fixedStartValue;
        private T a, b;

        internal ValueLane(Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp, Func<T, T, float> distance = null)
        {
            this.get = get;
            this.set = set;
            this.given = end;
            this.lerp = lerp;
            this.distance = distance;
        }

        /// <summary>A lane whose start is given rather than read (DOTween.To with a start value).</summary>
        internal ValueLane(T start, Action<T> set, T end, Func<T, T, float, T> lerp) : this(null, set, end, lerp)
        {
            fixedStart = true;
            fixedStartValue = start;
        }

        internal override void Capture(bool from)
        {
            T current = fixedStart ? fixedStartValue : get();
            if (from)
            {
                a = given;
                b = current;
                set(a);
            }
            else
            {
                a = current;
                b = given;
            }
        }

        internal override void Apply(float t)
        {
            set(t == 1f ? b : t == 0f ? a : lerp(a, b, t));
        }

        internal override float Distance()
        {
            return distance != null ? distance(a, b) : 0f;
        }
    }

    /// <summary>A lane computed entirely by the given functions (jump, shake, path).</summary>
    internal sealed class CustomLane : TweenLane
    {
        private readonly Action capture;
        private readonly Action<float> apply;
        private readonly Func<float> distance;

        internal CustomLane(Action capture, Action<float> apply, Func<float> distance = null)
        {
            this.capture = capture;
            this.apply = apply;
            this.distance = distance;
        }

        internal override void Capture(bool from) { capture(); }
        internal override void Apply(float t) { apply(t); }
        internal override float Distance() { return distance != null ? distance() : 0f; }
    }
}
