// Stand-in for DOTween (DG.Tweening): the tween types. A tween changes its target's value over the engine
// stand-in's simulated clock (stepped by TweenRunner on StandIn.Engine.Ticked) and fires OnComplete at its end.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// A running tween. Settings (ease, delay, loops, ...) are set through TweenSettingsExtensions and may be
    /// changed until the tween's first step; control (Complete, Kill, IsPlaying) goes through TweenExtensions.
    /// </summary>
    public abstract class Tween
    {
        internal TweenLane lane;
        internal UnityEngine.Object target;   // when set and destroyed, the tween is killed
        internal float duration;              // seconds per pass (speed, units per second, while speedBased)
        internal float delay;
        internal int loops = 1;               // -1: forever
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;    // DOTween's default ease
        internal float overshoot = 1.70158f;
        internal bool independentUpdate;      // SetUpdate(true): runs on unscaled time
        internal bool speedBased;
        internal bool isFrom;
        internal TweenCallback onComplete;

        internal bool active = true;          // false once killed or completed
        internal bool started;                // start values captured (after the delay)
        internal float delayElapsed;
        internal float elapsed;               // time since start, over all passes

        internal Tween(TweenLane lane, UnityEngine.Object target, float duration)
        {
            this.lane = lane;
            this.target = target;
            this.duration = duration;
            TweenRunner.Add(this);
        }

        private bool TargetGone
        {
            get { return !ReferenceEquals(target, null) && target == null; }
        }

        /// <summary>Advances by dt seconds of the tween's clock: waits out the delay, then moves the value.</summary>
        internal void Step(float dt)
        {
            if (!active)
            {
                return;
            }
            if (TargetGone)
            {
                active = false;
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                {
                    return;
                }
                dt = delayElapsed - delay;
            }
            if (!started)
            {
                Begin();
            }
            elapsed += dt;
            GoTo();
        }

        internal void Begin()
        {
            started = true;
            delayElapsed = delay;
            lane.Capture(isFrom);
            if (speedBased)
            {
                float speed = duration;
                duration = speed > 0f ? lane.Distance() / speed : 0f;
            }
        }

        private void GoTo()
        {
            if (duration <= 0f)
            {
                if (loops < 0)
                {
                    lane.Apply(Eased(1f));
                    return;
                }
                Finish();
                return;
            }
            if (loops < 0 && elapsed >= 2f * duration)
            {
                // keeps the yoyo parity while the time stays small
                elapsed -= 2f * duration * (float)Math.Floor(elapsed / (2f * duration));
            }
            int pass = (int)(elapsed / duration);
            // a hair of slack so that summed frame steps (e.g. 50 x 0.02) end the tween on the frame they should
            if (loops >= 0 && elapsed + 1e-5f >= duration * Math.Max(loops, 1))
            {
                Finish();
                return;
            }
            ApplyPass(pass, (elapsed - pass * duration) / duration);
        }

        private void ApplyPass(int pass, float fraction)
        {
            bool backward = loopType == LoopType.Yoyo && pass % 2 == 1;
            lane.Apply(Eased(backward ? 1f - fraction : fraction));
        }

        private float Eased(float t)
        {
            return TweenRunner.Evaluate(ease, t, overshoot);
        }

        /// <summary>Sets the end values of the last pass, ends the tween and fires OnComplete.</summary>
        internal void Finish()
        {
            if (!active)
            {
                return;
            }
            try
            {
                if (!started)
                {
                    Begin();
                }
                ApplyPass(Math.Max(loops, 1) - 1, 1f);
            }
            catch (Exception e)
            {
                // e.g. a missing (null) target: the tween is killed without its callback
                active = false;
                UnityEngine.Debug.LogWarning("DOTween: a tween was killed after an error: " + e.Message);
                return;
            }
            active = false;
            if (onComplete != null)
            {
                TweenRunner.Call(onComplete);
            }
        }
    }

    /// <summary>A tween of one value.</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener(TweenLane lane, UnityEngine.Object target, float duration) : base(lane, target, duration)
        {
        }
    }

    /// <summary>A compound tween (DOJump returns one); runs as one tween over its whole duration.</summary>
    public sealed class Sequence : Tween
    {
        internal Sequence(TweenLane lane, UnityEngine.Object target, float duration) : base(lane, target, duration)
        {
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween of a T1 value towards a T2 end value (T2 differs only for paths).</summary>
    public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(TweenLane lane, UnityEngine.Object target, float duration) : base(lane, target, duration)
        {
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct FloatOptions { }
    public struct NoOptions { }
    public struct QuaternionOptions { }
    public struct PathOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>The waypoints of a path tween.</summary>
    public sealed class Path
    {
        internal UnityEngine.Vector3[] wps;

        internal Path(UnityEngine.Vector3[] wps)
        {
            this.wps = wps;
        }
    }
}
