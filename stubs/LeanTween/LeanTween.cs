// Stand-in for LeanTween (global namespace: LeanTween, LTDescr, LeanTweenType): tweens and delayed calls over the
// engine stand-in's simulated clock, stepped once per frame on StandIn.Engine.Ticked (Time.deltaTime) and dropped
// on StandIn.Engine.Resetting.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeInBounce,
    easeOutExpo,
    easeOutQuart,
}

/// <summary>One tween: its settings are chained (setOnUpdate, setOnComplete, setEase, ...); id names it for cancel.</summary>
public class LTDescr
{
    private static int lastId;

    private readonly GameObject owner;     // when set and destroyed, the tween stops
    private readonly Action capture;       // reads the start value when the tween starts
    private readonly Action<float> apply;  // sets the value for eased progress 0..1
    private readonly Func<float, float> report; // the value onUpdate receives for eased progress
    private readonly float duration;
    private LeanTweenType ease = LeanTweenType.linear;
    private Action<float> onUpdate;
    private Action onComplete;
    private int passes = 1;                // -1: forever
    private bool pingPong;
    private bool started;
    private float elapsed;
    internal bool alive = true;

    internal LTDescr(GameObject owner, float duration, Action capture, Action<float> apply, Func<float, float> report)
    {
        this.owner = owner;
        this.duration = duration;
        this.capture = capture;
        this.apply = apply;
        this.report = report;
        id = ++lastId;
        LeanTween.Add(this);
    }

    /// <summary>Unique for the run (never 0, so an unset id field cancels nothing).</summary>
    public int id { get; private set; }

    /// <summary>Called each frame with the current value (value tweens) or the eased progress (others).</summary>
    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    /// <summary>Called once when the last pass ends (never for a tween that loops forever, nor when cancelled).</summary>
    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    /// <summary>Goes to the end and back forever.</summary>
    public LTDescr setLoopPingPong()
    {
        return setLoopPingPong(-1);
    }

    /// <summary>Goes to the end and back, loops times (-1 or 0: forever); it ends where it started.</summary>
    public LTDescr setLoopPingPong(int loops)
    {
        pingPong = true;
        passes = loops <= 0 ? -1 : loops * 2;
        return this;
    }

    /// <summary>Plays repeat times from the start (a negative count: forever).</summary>
    public LTDescr setRepeat(int repeat)
    {
        pingPong = false;
        passes = repeat < 0 ? -1 : Math.Max(repeat, 1);
        return this;
    }

    internal void Step(float dt)
    {
        if (!alive)
        {
            return;
        }
        if (!ReferenceEquals(owner, null) && owner == null)
        {
            alive = false;
            return;
        }
        if (!started)
        {
            started = true;
            if (capture != null) capture();
        }
        elapsed += dt;
        if (duration <= 0f)
        {
            if (passes < 0)
            {
                Show(1, 1f);
                return;
            }
            Finish();
            return;
        }
        if (passes < 0 && elapsed >= 2f * duration)
        {
            elapsed -= 2f * duration * (float)Math.Floor(elapsed / (2f * duration));
        }
        int pass = (int)(elapsed / duration);
        // a hair of slack so that summed frame steps (e.g. 50 x 0.02) end the tween on the frame they should
        if (passes >= 0 && elapsed + 1e-5f >= duration * passes)
        {
            Finish();
            return;
        }
        Show(pass, (elapsed - pass * duration) / duration);
    }

    private void Show(int pass, float fraction)
    {
        bool back = pingPong && pass % 2 == 1;
        float t = Ease(back ? 1f - fraction : fraction);
        if (apply != null) apply(t);
        if (onUpdate != null) onUpdate(report != null ? report(t) : t);
    }

    private void Finish()
    {
        Show(Math.Max(passes, 1) - 1, 1f);
        alive = false;
        if (onComplete != null) onComplete();
    }

    private float Ease(float t)
    {
        if (t <= 0f) return 0f;
        if (t >= 1f) return 1f;
        switch (ease)
        {
            case LeanTweenType.easeInBounce: return 1f - OutBounce(1f - t);
            case LeanTweenType.easeOutExpo: return 1f - (float)Math.Pow(2, -10 * t);
            case LeanTweenType.easeOutQuart: { float u = 1f - t; return 1f - u * u * u * u; }
            default: return t;
        }
    }

    private static float OutBounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f) return k * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static readonly Dictionary<int, LTDescr> byId = new Dictionary<int, LTDescr>();

    static LeanTween()
    {
        StandIn.Engine.Ticked += Tick;
        StandIn.Engine.Resetting += () =>
        {
            foreach (LTDescr d in tweens)
            {
                d.alive = false;
            }
            tweens.Clear();
            byId.Clear();
        };
    }

    internal static void Add(LTDescr d)
    {
        tweens.Add(d);
        byId[d.id] = d;
    }

    private static void Tick()
    {
        float dt = Time.deltaTime;
        // Tweens made during this step (in callbacks) start on the next frame.
        LTDescr[] now = tweens.ToArray();
        for (int i = 0; i < now.Length; i++)
        {
            try
            {
                now[i].Step(dt);
            }
            catch (Exception e)
            {
                now[i].alive = false;
                Debug.LogError(e);
            }
        }
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            if (!tweens[i].alive)
            {
                byId.Remove(tweens[i].id);
                tweens.RemoveAt(i);
            }
        }
    }

    /// <summary>Stops the tween with this id where it is, without its onComplete; unknown ids are ignored.</summary>
    public static void cancel(int uniqueId)
    {
        LTDescr d;
        if (byId.TryGetValue(uniqueId, out d))
        {
            d.alive = false;
        }
    }

    /// <summary>Calls back onUpdate with the values from 'from' to 'to' over time seconds.</summary>
    public static LTDescr value(float from, float to, float time)
    {
        return new LTDescr(null, time, null, null, t => t == 1f ? to : from + (to - from) * t);
    }

    /// <summary>As value(from, to, time), tied to gameObject: it stops when the object is destroyed.</summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return new LTDescr(gameObject, time, null, null, t => t == 1f ? to : from + (to - from) * t);
    }

    /// <summary>Calls callback after delayTime seconds.</summary>
    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return new LTDescr(null, delayTime, null, null, null).setOnComplete(callback);
    }

    /// <summary>Moves the world position to 'to'.</summary>
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        return Vector(gameObject, time, () => tr.position, v => tr.position = v, to);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        return Vector(gameObject, time, () => tr.localPosition, v => tr.localPosition = v, to);
    }

    /// <summary>Moves only the local y to 'to'.</summary>
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = 0f;
        return new LTDescr(gameObject, time, () => from = tr.localPosition.y, t =>
        {
            Vector3 p = tr.localPosition;
            p.y = t == 1f ? to : from + (to - from) * t;
            tr.localPosition = p;
        }, null);
    }

    /// <summary>
    /// Moves the world position along a smooth curve: the first and last points only shape the curve, which runs
    /// from the second point to the one before last (at least 4 points).
    /// </summary>
    public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3[] pts = (Vector3[])to.Clone();
        return new LTDescr(gameObject, time, null, t => tr.position = Spline(pts, t), null);
    }

    /// <summary>Turns the local euler angles to 'to'.</summary>
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        return Vector(gameObject, time, () => tr.localEulerAngles, v => tr.localEulerAngles = v, to);
    }

    /// <summary>Scales the local scale to 'to'.</summary>
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        return Vector(gameObject, time, () => tr.localScale, v => tr.localScale = v, to);
    }

    // A tween of a Vector3 read by get when it starts and written by set each step, ending exactly on 'to'.
    private static LTDescr Vector(GameObject gameObject, float time, Func<Vector3> get, Action<Vector3> set, Vector3 to)
    {
        Vector3 from = Vector3.zero;
        return new LTDescr(gameObject, time, () => from = get(), t => set(t == 1f ? to : Lerp(from, to, t)), null);
    }

    private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    /// <summary>Catmull-Rom through pts[1..n-2] with pts[0] and pts[n-1] as the outer control points.</summary>
    private static Vector3 Spline(Vector3[] pts, float t)
    {
        if (pts.Length < 4)
        {
            return pts.Length == 0 ? Vector3.zero : Lerp(pts[0], pts[pts.Length - 1], t);
        }
        int segments = pts.Length - 3;
        if (t >= 1f)
        {
            return pts[pts.Length - 2];
        }
        if (t <= 0f)
        {
            return pts[1];
        }
        float f = t * segments;
        int i = Math.Min((int)f, segments - 1);
        float u = f - i;
        Vector3 p0 = pts[i], p1 = pts[i + 1], p2 = pts[i + 2], p3 = pts[i + 3];
        float u2 = u * u, u3 = u2 * u;
        Func<float, float, float, float, float> c = (a, b, cc, d) =>
            0.5f * (2f * b + (cc - a) * u + (2f * a - 5f * b + 4f * cc - d) * u2 + (3f * b - a - 3f * cc + d) * u3);
        return new Vector3(c(p0.x, p1.x, p2.x, p3.x), c(p0.y, p1.y, p2.y, p3.y), c(p0.z, p1.z, p2.z, p3.z));
    }
}
