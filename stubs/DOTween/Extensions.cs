// Stand-in for DOTween (DG.Tweening): settings (SetEase, OnComplete, SetDelay, SetUpdate, SetLoops, SetSpeedBased,
// From) and control (Complete, Kill, IsPlaying) of tweens, as the game's scripts call them.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        /// <summary>overshoot: how far the Back eases go past their ends.</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
                t.overshoot = overshoot;
            }
            return t;
        }

        /// <summary>Called once when the tween reaches its end (not when killed; never for infinite loops).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        /// <summary>Seconds to wait before the tween starts (its start value is read after the wait).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started) t.delay = delay;
            return t;
        }

        /// <summary>true: the tween runs on unscaled time (it keeps going while Time.timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.independentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.started) t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        /// <summary>loops: number of passes, -1 forever (a tween looping forever never completes).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        /// <summary>The duration given at creation becomes a speed in units per second.</summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            return t.SetSpeedBased(true);
        }

        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween
        {
            if (t != null && !t.started) t.speedBased = isSpeedBased;
            return t;
        }

        /// <summary>The tween goes from the given value to the target's current value.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            if (t != null && !t.started) t.isFrom = true;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Jumps to the end values and fires OnComplete; no effect on a tween that loops forever.</summary>
        public static void Complete(this Tween t)
        {
            if (t == null || !t.active || t.loops < 0)
            {
                return;
            }
            t.Finish();
        }

        /// <summary>Stops the tween where it is (complete: first jumps to its end, firing OnComplete).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete)
            {
                t.Complete();
            }
            t.active = false;
        }

        /// <summary>True while the tween is alive (waiting out its delay or running).</summary>
        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active;
        }
    }
}
