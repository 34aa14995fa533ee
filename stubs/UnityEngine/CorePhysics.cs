// Stand-in for Unity's 2D/3D physics as the game uses it: colliders (circle/box shapes, boxes axis-aligned),
// Rigidbody2D moved by its velocity, trigger (and 2D collision-enter) messages each physics step, overlap and ray
// queries, and LayerMask with the project's layer names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;

        // The project's layers (names the code asks for; the rest are the engine's built-in ones).
        static readonly string[] s_Names = BuildNames();

        static string[] BuildNames()
        {
            string[] n = new string[32];
            n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
            n[8] = "Unit"; n[9] = "Enemy"; n[10] = "Item"; n[11] = "LOS"; n[12] = "Obstacle"; n[13] = "ObstacleHitBox";
            return n;
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
                if (s_Names[i] != null && s_Names[i] == layerName) return i;
            return -1;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? (s_Names[layer] ?? "") : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            if (layerNames == null) return 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l != -1) mask |= 1 << l;
            }
            return mask;
        }
    }

    internal struct Shape2D
    {
        public bool Circle;
        public Vector2 Center;
        public float Radius;
        public Vector2 Half;
    }

    public class Collider2D : Behaviour
    {
        internal Vector2 m_Offset;
        public bool isTrigger { get; set; }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        internal Rigidbody2D attachedRigidbody { get { return GetComponentInParentAny<Rigidbody2D>(this); } }

        internal static T GetComponentInParentAny<T>(Component c) where T : Component
        {
            for (Transform t = c.transform; t != null; t = t.m_Parent)
            {
                T r = t.gameObject.GetComponent<T>();
                if (r != null) return r;
            }
            return null;
        }

        internal Vector2 WorldCenter()
        {
            Vector3 p = transform.TransformPoint(new Vector3(m_Offset.x, m_Offset.y, 0f));
            return new Vector2(p.x, p.y);
        }

        internal virtual Shape2D GetShape()
        {
            return new Shape2D { Circle = false, Center = WorldCenter(), Half = new Vector2(0f, 0f) };
        }

        public bool OverlapPoint(Vector2 point)
        {
            return Physics2D.ShapeOverlapsCircle(GetShape(), point, 0f);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2 m_Size = new Vector2(1f, 1f);
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override Shape2D GetShape()
        {
            Vector3 s = transform.lossyScale;
            return new Shape2D
            {
                Circle = false,
                Center = WorldCenter(),
                Half = new Vector2(Math.Abs(m_Size.x * s.x) * 0.5f, Math.Abs(m_Size.y * s.y) * 0.5f)
            };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        float m_Radius = 0.5f;
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override Shape2D GetShape()
        {
            Vector3 s = transform.lossyScale;
            return new Shape2D { Circle = true, Center = WorldCenter(), Radius = m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
    }

    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        public Collider2D collider { get { return m_Collider; } }
        public Vector2 point { get; set; }
        internal Vector2 normal { get; set; }
        public float distance { get; set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
    }

    public class Collision2D
    {
        internal Collider2D m_Collider, m_OtherCollider;
        public Collider2D collider { get { return m_Collider; } }
    }

    public static class Physics2D
    {
        internal const int DefaultRaycastLayers = ~(1 << 2);
        const bool queriesHitTriggers = true;

        internal static bool Overlap(Shape2D a, Shape2D b)
        {
            if (a.Circle && b.Circle)
            {
                float r = a.Radius + b.Radius;
                return (a.Center - b.Center).sqrMagnitude <= r * r;
            }
            if (a.Circle) return ShapeOverlapsCircle(b, a.Center, a.Radius);
            if (b.Circle) return ShapeOverlapsCircle(a, b.Center, b.Radius);
            return Math.Abs(a.Center.x - b.Center.x) <= a.Half.x + b.Half.x && Math.Abs(a.Center.y - b.Center.y) <= a.Half.y + b.Half.y;
        }

        internal static bool ShapeOverlapsCircle(Shape2D s, Vector2 p, float r)
        {
            if (s.Circle)
            {
                float rr = s.Radius + r;
                return (s.Center - p).sqrMagnitude <= rr * rr;
            }
            float cx = Math.Max(s.Center.x - s.Half.x, Math.Min(p.x, s.Center.x + s.Half.x));
            float cy = Math.Max(s.Center.y - s.Half.y, Math.Min(p.y, s.Center.y + s.Half.y));
            float dx = p.x - cx, dy = p.y - cy;
            return dx * dx + dy * dy <= r * r;
        }

        // Distance along a unit ray to the shape (inflated by radius); -1 when missed. Inside -> 0.
        static float RayShape(Vector2 o, Vector2 d, Shape2D s, float inflate, out Vector2 normal)
        {
            normal = new Vector2(-d.x, -d.y);
            if (s.Circle)
            {
                float r = s.Radius + inflate;
                Vector2 m = o - s.Center;
                float c = m.sqrMagnitude - r * r;
                if (c <= 0f) return 0f;
                float b = m.x * d.x + m.y * d.y;
                if (b > 0f) return -1f;
                float disc = b * b - c;
                if (disc < 0f) return -1f;
                float t = -b - (float)Math.Sqrt(disc);
                Vector2 hp = o + d * t - s.Center;
                if (hp.sqrMagnitude > 0f) normal = hp.normalized;
                return t;
            }
            float hx = s.Half.x + inflate, hy = s.Half.y + inflate;
            float minX = s.Center.x - hx, maxX = s.Center.x + hx, minY = s.Center.y - hy, maxY = s.Center.y + hy;
            if (o.x >= minX && o.x <= maxX && o.y >= minY && o.y <= maxY) return 0f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            if (Math.Abs(d.x) < 1e-9f) { if (o.x < minX || o.x > maxX) return -1f; }
            else
            {
                float t1 = (minX - o.x) / d.x, t2 = (maxX - o.x) / d.x;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tmin) { tmin = t1; axis = 0; }
                tmax = Math.Min(tmax, t2);
            }
            if (Math.Abs(d.y) < 1e-9f) { if (o.y < minY || o.y > maxY) return -1f; }
            else
            {
                float t1 = (minY - o.y) / d.y, t2 = (maxY - o.y) / d.y;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tmin) { tmin = t1; axis = 1; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmax < 0f) return -1f;
            normal = axis == 0 ? new Vector2(d.x > 0 ? -1f : 1f, 0f) : new Vector2(0f, d.y > 0 ? -1f : 1f);
            return Math.Max(0f, tmin);
        }

        static bool InMask(Collider2D c, int layerMask)
        {
            return (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger);
        }

        static List<Collider2D> CircleHits(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> r = new List<Collider2D>();
            foreach (Collider2D c in EngineCore.ActiveColliders2D())
                if (InMask(c, layerMask) && ShapeOverlapsCircle(c.GetShape(), point, radius)) r.Add(c);
            return r;
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> hits = CircleHits(point, radius, layerMask);
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return CircleHits(point, radius, layerMask).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> hits = CircleHits(point, radius, layerMask);
            return hits.Count > 0 ? hits[0] : null;
        }

        static int Cast(Vector2 origin, Vector2 direction, float inflate, RaycastHit2D[] results, float distance, int layerMask)
        {
            Vector2 d = direction.sqrMagnitude > 0f ? direction.normalized : new Vector2(0f, 0f);
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in EngineCore.ActiveColliders2D())
            {
                if (!InMask(c, layerMask)) continue;
                Vector2 n;
                float t = RayShape(origin, d, c.GetShape(), inflate, out n);
                if (t < 0f || t > distance) continue;
                hits.Add(new RaycastHit2D { m_Collider = c, point = origin + d * t, normal = n, distance = t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            int k = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < k; i++) results[i] = hits[i];
            return k;
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, 0f, results, distance, layerMask);
        }

        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = end - start;
            return Cast(start, d, 0f, results, d.magnitude, layerMask);
        }

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, radius, results, distance, layerMask);
        }
    }

    // ---- 3D (the few trigger and overlap uses) ----
    public class Collider : Behaviour
    {
        public bool isTrigger { get; set; }

        internal virtual void GetShape(out Vector3 center, out Vector3 half, out float radius)
        {
            center = transform.position;
            half = Vector3.zero;
            radius = -1f;
        }

        public Bounds bounds
        {
            get
            {
                Vector3 c, h;
                float r;
                GetShape(out c, out h, out r);
                return r >= 0f ? new Bounds(c, new Vector3(r * 2f, r * 2f, r * 2f)) : new Bounds(c, h * 2f);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void GetShape(out Vector3 c, out Vector3 half, out float radius)
        {
            c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            half = new Vector3(Math.Abs(size.x * s.x) * 0.5f, Math.Abs(size.y * s.y) * 0.5f, Math.Abs(size.z * s.z) * 0.5f);
            radius = -1f;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void GetShape(out Vector3 c, out Vector3 half, out float r)
        {
            c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            half = Vector3.zero;
        }
    }

    public static class Physics
    {
        internal const int DefaultRaycastLayers = ~(1 << 2);

        internal static bool Overlap(Collider a, Collider b)
        {
            Vector3 ca, ha, cb, hb;
            float ra, rb;
            a.GetShape(out ca, out ha, out ra);
            b.GetShape(out cb, out hb, out rb);
            if (ra >= 0f && rb >= 0f) return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
            if (ra >= 0f) return SphereBox(ca, ra, cb, hb);
            if (rb >= 0f) return SphereBox(cb, rb, ca, ha);
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
        }

        internal static bool SphereBox(Vector3 p, float r, Vector3 c, Vector3 h)
        {
            float dx = p.x - Math.Max(c.x - h.x, Math.Min(p.x, c.x + h.x));
            float dy = p.y - Math.Max(c.y - h.y, Math.Min(p.y, c.y + h.y));
            float dz = p.z - Math.Max(c.z - h.z, Math.Min(p.z, c.z + h.z));
            return dx * dx + dy * dy + dz * dz <= r * r;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = DefaultRaycastLayers)
        {
            int n = 0;
            foreach (Collider c in EngineCore.ActiveColliders3D())
            {
                if (n >= results.Length) break;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 cc, h;
                float r;
                c.GetShape(out cc, out h, out r);
                bool hit = r >= 0f ? (cc - position).sqrMagnitude <= (r + radius) * (r + radius) : SphereBox(position, radius, cc, h);
                if (hit) results[n++] = c;
            }
            return n;
        }
    }

    internal static partial class EngineCore
    {
        sealed class Contact
        {
            public Component A, B;
            public bool Trigger;
        }

        static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();

        static void ResetPhysics() { s_Contacts = new Dictionary<long, Contact>(); }

        // A 2D collider disabled loses its contacts at once, with the exit messages of its triggers (as Unity's
        // Physics2D.callbacksOnDisable); enabled again, it meets what it overlaps anew at the next step.
        internal static void Collider2DDisabled(Collider2D col)
        {
            foreach (KeyValuePair<long, Contact> kv in new List<KeyValuePair<long, Contact>>(s_Contacts))
            {
                Contact c = kv.Value;
                if (c.A != col && c.B != col) continue;
                s_Contacts.Remove(kv.Key);
                if (!c.Trigger) continue;
                SendContact(c.A, "OnTriggerExit2D", c.B);
                SendContact(c.B, "OnTriggerExit2D", c.A);
            }
        }

        static bool ColliderLive(Behaviour c)
        {
            return c != null && !c.m_Destroyed && c.m_Enabled && c.m_GameObject != null && !c.m_GameObject.m_IsAsset
                && !c.m_GameObject.m_Deferred && c.m_GameObject.activeInHierarchy;
        }

        internal static List<Collider2D> ActiveColliders2D()
        {
            List<Collider2D> r = new List<Collider2D>();
            foreach (GameObject go in s_SceneObjects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (c is Collider2D col && ColliderLive(col)) r.Add(col);
            }
            // in the order their objects became active (a pooled object spawned again joins the world anew)
            return r.OrderBy(c => c.m_GameObject.m_ActiveSince).ToList();
        }

        internal static List<Collider> ActiveColliders3D()
        {
            List<Collider> r = new List<Collider>();
            foreach (GameObject go in s_SceneObjects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (c is Collider col && ColliderLive(col)) r.Add(col);
            }
            return r;
        }

        static long PairKey(Component a, Component b)
        {
            int ia = a.GetInstanceID(), ib = b.GetInstanceID();
            if (ia > ib) { int t = ia; ia = ib; ib = t; }
            return ((long)ia << 32) | (uint)ib;
        }

        // Moves bodies by their velocity, then sends trigger enter/stay/exit (and 2D collision enter) messages.
        static void PhysicsStep(float dt)
        {
            foreach (GameObject go in s_SceneObjects.ToArray())
            {
                if (go.m_Destroyed || go.m_Deferred || !go.activeInHierarchy) continue;
                Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                if (rb != null && (rb.velocity.x != 0f || rb.velocity.y != 0f))
                {
                    Vector3 p = go.transform.position;
                    go.transform.position = new Vector3(p.x + rb.velocity.x * dt, p.y + rb.velocity.y * dt, p.z);
                }
            }

            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            List<Collider2D> c2 = ActiveColliders2D();
            Shape2D[] shapes = new Shape2D[c2.Count];
            Rigidbody2D[] bodies = new Rigidbody2D[c2.Count];
            for (int i = 0; i < c2.Count; i++) { shapes[i] = c2[i].GetShape(); bodies[i] = c2[i].attachedRigidbody; }
            for (int i = 0; i < c2.Count; i++)
                for (int j = i + 1; j < c2.Count; j++)
                {
                    Collider2D a = c2[i], b = c2[j];
                    if (bodies[i] == null && bodies[j] == null) continue;         // two static colliders never meet
                    if (bodies[i] != null && (object)bodies[i] == bodies[j]) continue; // parts of one body
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !(bodies[i] != null && !bodies[i].isKinematic) && !(bodies[j] != null && !bodies[j].isKinematic)) continue;
                    if (!Physics2D.Overlap(shapes[i], shapes[j])) continue;
                    now[PairKey(a, b)] = new Contact { A = a, B = b, Trigger = trigger };
                }
            List<Collider> c3 = ActiveColliders3D();
            for (int i = 0; i < c3.Count; i++)
                for (int j = i + 1; j < c3.Count; j++)
                {
                    Collider a = c3[i], b = c3[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (!Physics.Overlap(a, b)) continue;
                    now[PairKey(a, b)] = new Contact { A = a, B = b, Trigger = true };
                }

            Dictionary<long, Contact> before = s_Contacts;
            s_Contacts = now;
            foreach (KeyValuePair<long, Contact> kv in now)
            {
                bool stay = before.ContainsKey(kv.Key);
                Contact c = kv.Value;
                bool is3D = c.A is Collider;
                if (c.Trigger)
                {
                    string msg = is3D ? (stay ? "OnTriggerStay" : "OnTriggerEnter") : (stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                    SendContact(c.A, msg, c.B);
                    SendContact(c.B, msg, c.A);
                }
                else if (!stay)
                {
                    SendContact(c.A, "OnCollisionEnter2D", new Collision2D { m_Collider = (Collider2D)c.B, m_OtherCollider = (Collider2D)c.A });
                    SendContact(c.B, "OnCollisionEnter2D", new Collision2D { m_Collider = (Collider2D)c.A, m_OtherCollider = (Collider2D)c.B });
                }
            }
            foreach (KeyValuePair<long, Contact> kv in before)
            {
                if (now.ContainsKey(kv.Key)) continue;
                Contact c = kv.Value;
                if (!c.Trigger) continue;
                string msg = c.A is Collider ? "OnTriggerExit" : "OnTriggerExit2D";
                SendContact(c.A, msg, c.B);
                SendContact(c.B, msg, c.A);
            }
        }

        // Sent to every script on the collider's object (also disabled ones, as Unity does) and on its body's object.
        static void SendContact(Component target, string msg, object arg)
        {
            if (target == null || target.m_Destroyed || target.m_GameObject == null || target.m_GameObject.m_Destroyed) return;
            GameObject go = target.m_GameObject;
            SendToObject(go, msg, arg);
            if (target is Collider2D c2)
            {
                Rigidbody2D rb = c2.attachedRigidbody;
                if (rb != null && rb.m_GameObject != go) SendToObject(rb.m_GameObject, msg, arg);
            }
        }

        static void SendToObject(GameObject go, string msg, object arg)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Awoken) Send(mb, msg, arg, arg.GetType());
        }
    }
}
