// Stand-in for DOTween (DG.Tweening): the shortcut tweens on Transform / RectTransform / UI Image and Text, and the
// generic DOTween.To, as the game's scripts call them. Each moves its target over the simulated clock and sets the
// exact end value at its end.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var lane = new ValueLane<float>(() => getter(), v => setter(v), endValue, TweenRunner.Lerp, (a, b) => Math.Abs(b - a));
            return new TweenerCore<float, float, FloatOptions>(lane, null, duration);
        }

        /// <summary>Ints move through the rounded values between start and end.</summary>
        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            var lane = new ValueLane<int>(() => getter(), v => setter(v), endValue,
                (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => Math.Abs(b - a));
            return new TweenerCore<int, int, NoOptions>(lane, null, duration);
        }

        /// <summary>A virtual tween: calls setter with the values from startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var lane = new ValueLane<float>(startValue, v => setter(v), endValue, TweenRunner.Lerp);
            return new TweenerCore<float, float, FloatOptions>(lane, null, duration);
        }
    }

    internal static class TweenMaker
    {
        internal static TweenerCore<Vector3, Vector3, VectorOptions> V3(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(
                new ValueLane<Vector3>(get, set, end, TweenRunner.Lerp, Vector3.Distance), target, duration);
        }

        /// <summary>A Vector3 tween that changes only one axis (0 x, 1 y, 2 z); the other axes stay as they are.</summary>
        internal static TweenerCore<Vector3, Vector3, VectorOptions> V3Axis(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, int axis, float end, float duration)
        {
            var lane = new ValueLane<float>(() => Axis(get(), axis), v => set(WithAxis(get(), axis, v)), end,
                TweenRunner.Lerp, (a, b) => Math.Abs(b - a));
            return new TweenerCore<Vector3, Vector3, VectorOptions>(lane, target, duration);
        }

        internal static TweenerCore<Vector2, Vector2, VectorOptions> V2(UnityEngine.Object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(
                new ValueLane<Vector2>(get, set, end, TweenRunner.Lerp, Vector2.Distance), target, duration);
        }

        internal static TweenerCore<Vector2, Vector2, VectorOptions> V2Axis(UnityEngine.Object target, Func<Vector2> get, Action<Vector2> set, int axis, float end, float duration)
        {
            var lane = new ValueLane<float>(() => axis == 0 ? get().x : get().y, v => { Vector2 p = get(); if (axis == 0) p.x = v; else p.y = v; set(p); }, end,
                TweenRunner.Lerp, (a, b) => Math.Abs(b - a));
            return new TweenerCore<Vector2, Vector2, VectorOptions>(lane, target, duration);
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        private static Vector3 WithAxis(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value;
            else if (axis == 1) v.y = value;
            else v.z = value;
            return v;
        }

        internal static TweenerCore<Color, Color, ColorOptions> Alpha(UnityEngine.Object target, Func<Color> get, Action<Color> set, float end, float duration)
        {
            var lane = new ValueLane<float>(() => get().a, v => { Color c = get(); c.a = v; set(c); }, end, TweenRunner.Lerp);
            return new TweenerCore<Color, Color, ColorOptions>(lane, target, duration);
        }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenMaker.V3(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenMaker.V3Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenMaker.V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenMaker.V3Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenMaker.V3Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
        }

        /// <summary>Scales all three axes to endValue.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return TweenMaker.V3(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenMaker.V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            return TweenMaker.V3Axis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return TweenMaker.V3Axis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);
        }

        /// <summary>
        /// Turns the world euler angles to endValue: Fast goes the shortest way per axis, FastBeyond360 goes
        /// straight from the start angles to the given ones (e.g. 0 to 359 is nearly a full turn).
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero, to = endValue;
            var lane = new CustomLane(
                () =>
                {
                    from = target.eulerAngles;
                    to = endValue;
                    if (mode == RotateMode.Fast)
                    {
                        to = new Vector3(from.x + Shortest(from.x, endValue.x), from.y + Shortest(from.y, endValue.y), from.z + Shortest(from.z, endValue.z));
                    }
                },
                t => target.eulerAngles = t == 1f ? to : TweenRunner.Lerp(from, to, t));
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(lane, target, duration);
        }

        private static float Shortest(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        /// <summary>
        /// Shakes the local position (x and y) by up to strength, changing direction about vibrato times a second;
        /// fadeOut narrows the shake towards the end. Ends back at the start position.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero, offset = Vector3.zero;
            int lastStep = -1;
            var random = new System.Random();
            var lane = new CustomLane(
                () => { start = target.localPosition; lastStep = -1; },
                t =>
                {
                    if (t >= 1f)
                    {
                        target.localPosition = start;
                        return;
                    }
                    int step = (int)(t * duration * Math.Max(vibrato, 1));
                    if (step != lastStep)
                    {
                        lastStep = step;
                        double angle = random.NextDouble() * 2 * Math.PI;
                        float reach = strength * (fadeOut ? 1f - t : 1f);
                        offset = new Vector3((float)Math.Cos(angle) * reach, (float)Math.Sin(angle) * reach, 0f);
                    }
                    target.localPosition = new Vector3(start.x + offset.x, start.y + offset.y, start.z);
                });
            Tweener tween = new TweenerCore<Vector3, Vector3, VectorOptions>(lane, target, duration);
            tween.ease = Ease.Linear;
            return tween;
        }

        /// <summary>
        /// Moves the world position from where it is through the waypoints: straight segments (Linear) or a smooth
        /// curve through them (CatmullRom), at an even speed along the way.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var wps = (Vector3[])path.Clone();
            Polyline line = null;
            var lane = new CustomLane(
                () =>
                {
                    var pts = new Vector3[wps.Length + 1];
                    pts[0] = target.position;
                    Array.Copy(wps, 0, pts, 1, wps.Length);
                    line = new Polyline(pts, pathType == PathType.CatmullRom ? Math.Max(resolution, 1) : 1);
                },
                t => target.position = line.At(t),
                () => line.Length);
            return new TweenerCore<Vector3, Path, PathOptions>(lane, target, duration);
        }

        /// <summary>
        /// Moves the world position to endValue in numJumps hops of height jumpPower (a parabola each), landing
        /// exactly on endValue.
        /// </summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            int jumps = Math.Max(numJumps, 1);
            var lane = new CustomLane(
                () => start = target.position,
                t =>
                {
                    if (t == 1f)
                    {
                        target.position = endValue;
                        return;
                    }
                    Vector3 p = TweenRunner.Lerp(start, endValue, t);
                    float f = t * jumps;
                    f -= (float)Math.Floor(f);
                    p.y += jumpPower * 4f * f * (1f - f);
                    target.position = p;
                },
                () => Vector3.Distance(start, endValue));
            return new Sequence(lane, target, duration);
        }
    }

    public static class ShortcutExtensions46
    {
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenMaker.V2(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return TweenMaker.V2Axis(target, () => target.anchoredPosition, v => target.anchoredPosition = v, 0, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return TweenMaker.V2Axis(target, () => target.anchoredPosition, v => target.anchoredPosition = v, 1, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenMaker.V2(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);
        }

        /// <summary>Changes only the alpha of the image's color.</summary>
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return TweenMaker.Alpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
        {
            return TweenMaker.Alpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Text target, Color endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(
                new ValueLane<Color>(() => target.color, c => target.color = c, endValue, TweenRunner.Lerp), target, duration);
        }
    }

    /// <summary>A path sampled into straight pieces, walked at an even speed by length.</summary>
    internal sealed class Polyline
    {
        private readonly Vector3[] points;
        private readonly float[] lengths;   // running length at each point
        internal readonly float Length;

        /// <param name="pts">The points passed through, in order.</param>
        /// <param name="perSegment">1: straight segments; more: Catmull-Rom samples per segment.</param>
        internal Polyline(Vector3[] pts, int perSegment)
        {
            var list = new System.Collections.Generic.List<Vector3>();
            list.Add(pts[0]);
            for (int i = 0; i < pts.Length - 1; i++)
            {
                Vector3 p0 = pts[Math.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(i + 2, pts.Length - 1)];
                for (int s = 1; s <= perSegment; s++)
                {
                    list.Add(s == perSegment ? p2 : CatmullRom(p0, p1, p2, p3, (float)s / perSegment));
                }
            }
            points = list.ToArray();
            lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++)
            {
                lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            }
            Length = lengths[lengths.Length - 1];
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            Func<float, float, float, float, float> f = (a, b, c, d) =>
                0.5f * (2f * b + (c - a) * t + (2f * a - 5f * b + 4f * c - d) * t2 + (3f * b - a - 3f * c + d) * t3);
            return new Vector3(f(p0.x, p1.x, p2.x, p3.x), f(p0.y, p1.y, p2.y, p3.y), f(p0.z, p1.z, p2.z, p3.z));
        }

        internal Vector3 At(float t)
        {
            if (t >= 1f || Length <= 0f)
            {
                return t >= 1f ? points[points.Length - 1] : points[0];
            }
            if (t <= 0f)
            {
                return points[0];
            }
            float d = t * Length;
            int i = 1;
            while (i < points.Length - 1 && lengths[i] < d) i++;
            float seg = lengths[i] - lengths[i - 1];
            float u = seg > 0f ? (d - lengths[i - 1]) / seg : 1f;
            return TweenRunner.Lerp(points[i - 1], points[i], u);
        }
    }
}
