// Stand-in for the Unity engine: 2D physics queries, the physics step and trigger/collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        // Unit vector from the other collider towards this one.
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        readonly ContactPoint2D[] _contacts;

        internal Collision2D(Collider2D collider, Collider2D otherCollider, ContactPoint2D[] contacts)
        { this.collider = collider; this.otherCollider = otherCollider; _contacts = contacts; }

        // The collider hit; otherCollider is the receiver's own.
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public GameObject gameObject => transform.gameObject;
        public int contactCount => _contacts.Length;
        public ContactPoint2D GetContact(int index) => _contacts[index];
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        // Overlapping pairs from the last step, keyed by the two collider ids (smaller first).
        static Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)> s_pairs = new Dictionary<(int, int), (Collider2D, Collider2D, bool)>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            EngineHooks.Physics += Simulate;
            EngineHooks.Reset += () => s_pairs.Clear();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            foreach (Collider2D c in Candidates(layerMask))
                if (Touch(point, radius, default, c.Center, c.Radius, c.HalfSize, out _, out _)) return c;
            return null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Collider2D c in Candidates(layerMask))
                if (Touch(point, radius, default, c.Center, c.Radius, c.HalfSize, out _, out _)) hits.Add(c);
            return hits.ToArray();
        }

        /// <summary>
        /// The default mask of -1 includes every layer. Unity's default,
        /// Physics2D.DefaultRaycastLayers, leaves out the "Ignore Raycast" layer (2).
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            RaycastHit2D best = default;
            float len = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (len < 1e-6f) return best;
            Vector2 d = new Vector2(direction.x / len, direction.y / len);
            foreach (Collider2D c in Candidates(layerMask))
            {
                if (!RayHit(c, origin, d, out float t, out Vector2 n) || t > distance) continue;
                if (best.collider != null && t >= best.distance) continue;
                best = new RaycastHit2D { collider = c, distance = t, normal = n, point = new Vector2(origin.x + d.x * t, origin.y + d.y * t) };
            }
            return best;
        }

        static IEnumerable<Collider2D> Candidates(int layerMask)
        {
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        /// <summary>
        /// One step covers the whole delta each call. Unity steps 2D physics at the fixed timestep
        /// by default, possibly several times or not at all in a frame.
        /// </summary>
        internal static void Simulate(float dt)
        {
            if (dt <= 0f) return;
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.Step(dt);

            List<Collider2D> live = new List<Collider2D>();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c.Live) { live.Add(c); bodies.Add(c.attachedRigidbody); }

            var now = new Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)>();
            var entered = new List<(Collider2D a, Collider2D b, bool trigger, Vector2 point, Vector2 normal)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    bool swap = live[i]._id > live[j]._id;
                    Collider2D a = swap ? live[j] : live[i], b = swap ? live[i] : live[j];
                    Rigidbody2D ra = swap ? bodies[j] : bodies[i], rb = swap ? bodies[i] : bodies[j];
                    if (ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    RigidbodyType2D ta = ra != null ? ra.bodyType : RigidbodyType2D.Static, tb = rb != null ? rb.bodyType : RigidbodyType2D.Static;
                    // As in Unity: triggers need a non-static body, collisions a dynamic one.
                    if (trigger ? ta == RigidbodyType2D.Static && tb == RigidbodyType2D.Static
                                : ta != RigidbodyType2D.Dynamic && tb != RigidbodyType2D.Dynamic) continue;
                    if (!Touch(a.Center, a.Radius, a.HalfSize, b.Center, b.Radius, b.HalfSize, out Vector2 point, out Vector2 normal)) continue;
                    var key = (a._id, b._id);
                    now[key] = (a, b, trigger);
                    // A pair that keeps touching is dropped from the old set silently, so no
                    // OnTriggerStay2D or OnCollisionStay2D is ever sent. Unity sends a Stay
                    // message every step while the contact lasts.
                    if (s_pairs.TryGetValue(key, out var old) && old.trigger == trigger) s_pairs.Remove(key);
                    else entered.Add((a, b, trigger, point, normal));
                }

            var exited = s_pairs.Values;
            s_pairs = now;
            foreach (var p in exited)
            {
                Send(p.a, p.b, p.trigger, "Exit2D", new ContactPoint2D[0]);
                Send(p.b, p.a, p.trigger, "Exit2D", new ContactPoint2D[0]);
            }
            foreach (var p in entered)
            {
                // Each Enter2D carries exactly one contact point. Unity's box contacts can report
                // two.
                Send(p.a, p.b, p.trigger, "Enter2D", new[] { new ContactPoint2D { point = p.point, normal = p.normal } });
                Send(p.b, p.a, p.trigger, "Enter2D", new[] { new ContactPoint2D { point = p.point, normal = new Vector2(0f - p.normal.x, 0f - p.normal.y) } });
            }
        }

        static void Send(Collider2D self, Collider2D other, bool trigger, string phase, ContactPoint2D[] contacts)
        {
            if (self == null) return;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            object arg = trigger ? other : new Collision2D(other, self, contacts);
            GameObject go = self.gameObject;
            go.SendMessage(message, arg);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(message, arg);
        }

        // Shapes: a circle of radius r when r >= 0, else a box of half size h. The normal points from b towards a.
        static bool Touch(Vector2 ca, float ra, Vector2 ha, Vector2 cb, float rb, Vector2 hb, out Vector2 point, out Vector2 normal)
        {
            Vector2 d = new Vector2(ca.x - cb.x, ca.y - cb.y);
            point = normal = default;
            if (ra >= 0f && rb >= 0f)
            {
                float dist = MathF.Sqrt(d.x * d.x + d.y * d.y);
                if (dist > ra + rb) return false;
                normal = dist > 1e-6f ? new Vector2(d.x / dist, d.y / dist) : new Vector2(0f, 1f);
                point = new Vector2(cb.x + normal.x * rb, cb.y + normal.y * rb);
                return true;
            }
            if (ra < 0f && rb < 0f)
            {
                float px = ha.x + hb.x - MathF.Abs(d.x), py = ha.y + hb.y - MathF.Abs(d.y);
                if (px < 0f || py < 0f) return false;
                normal = px < py ? new Vector2(Sgn(d.x), 0f) : new Vector2(0f, Sgn(d.y));
                point = new Vector2((MathF.Max(ca.x - ha.x, cb.x - hb.x) + MathF.Min(ca.x + ha.x, cb.x + hb.x)) / 2f,
                                    (MathF.Max(ca.y - ha.y, cb.y - hb.y) + MathF.Min(ca.y + ha.y, cb.y + hb.y)) / 2f);
                return true;
            }
            if (ra >= 0f) return CircleBox(ca, ra, cb, hb, out point, out normal);
            bool hit = CircleBox(cb, rb, ca, ha, out point, out normal);
            normal = new Vector2(0f - normal.x, 0f - normal.y);
            return hit;
        }

        // Normal from the box towards the circle.
        static bool CircleBox(Vector2 c, float r, Vector2 bc, Vector2 h, out Vector2 point, out Vector2 normal)
        {
            float dx = c.x - bc.x, dy = c.y - bc.y;
            float qx = Math.Clamp(dx, -h.x, h.x), qy = Math.Clamp(dy, -h.y, h.y);
            float ex = dx - qx, ey = dy - qy, dist = MathF.Sqrt(ex * ex + ey * ey);
            point = new Vector2(bc.x + qx, bc.y + qy);
            normal = default;
            if (dist > r) return false;
            if (dist > 1e-6f) normal = new Vector2(ex / dist, ey / dist);
            else normal = h.x - MathF.Abs(dx) < h.y - MathF.Abs(dy) ? new Vector2(Sgn(dx), 0f) : new Vector2(0f, Sgn(dy));
            return true;
        }

        // A ray starting inside a collider hits it at distance 0 with the normal against the ray.
        static bool RayHit(Collider2D c, Vector2 o, Vector2 d, out float t, out Vector2 n)
        {
            Vector2 center = c.Center;
            float mx = o.x - center.x, my = o.y - center.y, r = c.Radius;
            t = 0f;
            n = new Vector2(-d.x, -d.y);
            if (r >= 0f)
            {
                float b = mx * d.x + my * d.y, k = mx * mx + my * my - r * r;
                if (k <= 0f) return true;
                float disc = b * b - k;
                if (b > 0f || disc < 0f) return false;
                t = -b - MathF.Sqrt(disc);
                n = r > 0f ? new Vector2((mx + d.x * t) / r, (my + d.y * t) / r) : n;
                return true;
            }
            Vector2 h = c.HalfSize;
            if (MathF.Abs(mx) <= h.x && MathF.Abs(my) <= h.y) return true;
            float tmin = 0f, tmax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oi = axis == 0 ? mx : my, di = axis == 0 ? d.x : d.y, hi = axis == 0 ? h.x : h.y;
                if (MathF.Abs(di) < 1e-9f) { if (MathF.Abs(oi) > hi) return false; continue; }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; n = axis == 0 ? new Vector2(-Sgn(di), 0f) : new Vector2(0f, -Sgn(di)); }
                tmax = MathF.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }

        static float Sgn(float v) => v >= 0f ? 1f : -1f;
    }
}
