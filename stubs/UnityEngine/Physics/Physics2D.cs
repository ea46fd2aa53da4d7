// Stand-in for the Unity engine: 2D physics (bodies moved by velocity and gravity, circle/box contacts, collision/trigger messages, hinge pins).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum CollisionDetectionMode2D { Discrete, Continuous }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float gravityScale = 1f, mass = 1f;
        /// <summary>
        /// freezeRotation and collisionDetectionMode are never read in this stub. Nothing is ever
        /// rotated, and contacts are checked only at the positions reached after each fixed step,
        /// so the continuous detection Unity offers is absent.
        /// </summary>
        public bool freezeRotation;
        public CollisionDetectionMode2D collisionDetectionMode;
        [NonSerialized] internal Vector2 force;

        public Rigidbody2D() { Physics2D.Hook(); }
        public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += f / Mathf.Max(mass, 1e-4f); else force += f;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Collider2D() { Physics2D.Hook(); }
        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }
        internal Vector2 Center => transform.TransformPoint(offset);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    // A hinge holds its connected body at the offset it had from the hinge's object when first simulated
    // (no swing); with no connected body it holds its own object's body at its starting point.
    public class HingeJoint2D : Joint2D
    {
        [NonSerialized] internal Rigidbody2D pinned;
        [NonSerialized] internal bool hasPin;
        [NonSerialized] internal Vector3 pin;
        public HingeJoint2D() { Physics2D.Hook(); }
    }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public ContactPoint2D[] contacts;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static bool hooked;
        static readonly Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.fixedTick += Simulate;
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results) => OverlapCircleNonAlloc(point, radius, results, DefaultRaycastLayers);
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            int n = 0;
            var probe = new Shape { circle = true, c = point, r = radius };
            foreach (var col in Colliders())
                if (n < results.Length && (layerMask & (1 << col.gameObject.layer)) != 0 && Touch(probe, ShapeOf(col), out _, out _)) results[n++] = col;
            return n;
        }

        static List<Collider2D> Colliders()
        {
            var l = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>()) if (c.enabled) l.Add(c);
            return l;
        }

        static void Simulate(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (rb.bodyType == RigidbodyType2D.Static) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += (gravity * rb.gravityScale + rb.force / Mathf.Max(rb.mass, 1e-4f)) * dt;
                rb.force = Vector2.zero;
                // The position is changed directly, and Contacts only sends messages. Touching
                // bodies pass through each other instead of being pushed apart as in Unity.
                if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * dt);
            }
            foreach (var j in Object.FindObjectsOfType<HingeJoint2D>())
            {
                if (!j.enabled) continue;
                var body = j.connectedBody != null ? j.connectedBody : j.GetComponent<Rigidbody2D>();
                if (body == null) continue;
                var anchor = j.connectedBody != null ? j.transform.position : Vector3.zero;
                if (!j.hasPin || !ReferenceEquals(j.pinned, body)) { j.pinned = body; j.hasPin = true; j.pin = body.transform.position - anchor; }
                body.transform.position = anchor + j.pin;
                body.velocity = Vector2.zero;
            }
            Contacts();
        }

        static void Contacts()
        {
            var cols = Colliders();
            var shapes = new Shape[cols.Count];
            var bodies = new Rigidbody2D[cols.Count];
            for (int i = 0; i < cols.Count; i++) { shapes[i] = ShapeOf(cols[i]); bodies[i] = cols[i].attachedRigidbody; }
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var events = new List<(Collider2D a, Collider2D b, bool trigger, Vector2 p, Vector2 n)>();
            for (int i = 0; i < cols.Count; i++)
                for (int k = i + 1; k < cols.Count; k++)
                {
                    Rigidbody2D ra = bodies[i], rb = bodies[k];
                    if (ReferenceEquals(ra, null) ? ReferenceEquals(rb, null) : ReferenceEquals(ra, rb)) continue;
                    bool trigger = cols[i].isTrigger || cols[k].isTrigger;
                    if (!trigger && !Dynamic(ra) && !Dynamic(rb)) continue;
                    if (!Touch(shapes[i], shapes[k], out var p, out var n)) continue;
                    var key = Key(cols[i], cols[k]);
                    now[key] = trigger;
                    events.Add((key.Item1, key.Item2, trigger, p, ReferenceEquals(key.Item1, cols[i]) ? n : -n));
                }
            foreach (var e in events)
            {
                if (!Live(e.a) || !Live(e.b)) { now.Remove((e.a, e.b)); continue; }
                bool stay = touching.TryGetValue((e.a, e.b), out var wasTrigger) && wasTrigger == e.trigger;
                string msg = (e.trigger ? "OnTrigger" : "OnCollision") + (stay ? "Stay2D" : "Enter2D");
                Send(e.a, e.b, msg, e.trigger, e.p, e.n);
                if (Live(e.a) && Live(e.b)) Send(e.b, e.a, msg, e.trigger, e.p, -e.n);
            }
            foreach (var old in touching)
                if (!now.ContainsKey(old.Key))
                {
                    string msg = old.Value ? "OnTriggerExit2D" : "OnCollisionExit2D";
                    Send(old.Key.Item1, old.Key.Item2, msg, old.Value, Vector2.zero, Vector2.zero);
                    Send(old.Key.Item2, old.Key.Item1, msg, old.Value, Vector2.zero, Vector2.zero);
                }
            touching.Clear();
            foreach (var kv in now) touching[kv.Key] = kv.Value;
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) => a.GetInstanceID() <= b.GetInstanceID() ? (a, b) : (b, a);
        static bool Dynamic(Rigidbody2D rb) => rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
        static bool Live(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        // Sends a message to the receiver's collider object and, if elsewhere, its body's object; normal points from other toward this.
        static void Send(Collider2D self, Collider2D other, string msg, bool trigger, Vector2 p, Vector2 n)
        {
            if (self == null || other == null) return;
            Rigidbody2D rs = self.attachedRigidbody, ro = other.attachedRigidbody;
            object arg = other;
            if (!trigger)
            {
                var c = new Collision2D { collider = other, rigidbody = ro };
                c.contacts = msg.EndsWith("Exit2D") ? new ContactPoint2D[0] : new[] { new ContactPoint2D { point = p, normal = n } };
                arg = c;
            }
            var go = self.gameObject;
            go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            if (rs != null && !ReferenceEquals(rs.gameObject, go)) rs.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }

        // ---- shapes: circles and (rotated) boxes in world space ----
        struct Shape { public bool circle; public Vector2 c, h; public float r, cos, sin; }

        static Shape ShapeOf(Collider2D col)
        {
            var t = col.transform;
            Vector3 s = t.lossyScale;
            float a = t.eulerAngles.z * Mathf.Deg2Rad;
            var sh = new Shape { c = col.Center, cos = (float)Math.Cos(a), sin = (float)Math.Sin(a) };
            if (col is CircleCollider2D cc) { sh.circle = true; sh.r = cc.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
            else if (col is BoxCollider2D bc) sh.h = new Vector2(Mathf.Abs(bc.size.x * s.x), Mathf.Abs(bc.size.y * s.y)) / 2;
            return sh;
        }

        // True when the shapes touch; p = contact point, n = normal pointing from b toward a.
        static bool Touch(Shape a, Shape b, out Vector2 p, out Vector2 n)
        {
            if (a.circle && b.circle)
            {
                var d = a.c - b.c;
                float m = d.magnitude;
                n = m > 1e-6f ? d / m : Vector2.up;
                p = ((a.c - n * a.r) + (b.c + n * b.r)) / 2;
                return m <= a.r + b.r;
            }
            if (a.circle || b.circle)
            {
                bool swap = b.circle;
                Shape circ = swap ? b : a, box = swap ? a : b;
                var d = circ.c - box.c;
                var q = new Vector2(d.x * box.cos + d.y * box.sin, -d.x * box.sin + d.y * box.cos);
                var k = new Vector2(Mathf.Clamp(q.x, -box.h.x, box.h.x), Mathf.Clamp(q.y, -box.h.y, box.h.y));
                bool inside = Mathf.Abs(q.x) <= box.h.x && Mathf.Abs(q.y) <= box.h.y;
                Vector2 ln = (q - k).normalized;
                if (inside)
                {
                    if (box.h.x - Mathf.Abs(q.x) < box.h.y - Mathf.Abs(q.y)) { k.x = q.x < 0 ? -box.h.x : box.h.x; ln = new Vector2(q.x < 0 ? -1 : 1, 0); }
                    else { k.y = q.y < 0 ? -box.h.y : box.h.y; ln = new Vector2(0, q.y < 0 ? -1 : 1); }
                }
                p = box.c + new Vector2(k.x * box.cos - k.y * box.sin, k.x * box.sin + k.y * box.cos);
                n = new Vector2(ln.x * box.cos - ln.y * box.sin, ln.x * box.sin + ln.y * box.cos);
                if (swap) n = -n;
                return inside || (q - k).magnitude <= circ.r;
            }
            // Two boxes are compared by the axis-aligned bounds of each rotated box, so rotated
            // boxes can count as touching across a gap, where Unity tests the true shapes.
            Vector2 ea = Extent(a), eb = Extent(b), dd = a.c - b.c;
            float ox = ea.x + eb.x - Mathf.Abs(dd.x), oy = ea.y + eb.y - Mathf.Abs(dd.y);
            n = ox < oy ? new Vector2(Mathf.Sign(dd.x), 0) : new Vector2(0, Mathf.Sign(dd.y));
            p = new Vector2((Mathf.Max(a.c.x - ea.x, b.c.x - eb.x) + Mathf.Min(a.c.x + ea.x, b.c.x + eb.x)) / 2,
                            (Mathf.Max(a.c.y - ea.y, b.c.y - eb.y) + Mathf.Min(a.c.y + ea.y, b.c.y + eb.y)) / 2);
            return ox >= 0 && oy >= 0;
        }
        static Vector2 Extent(Shape s) => new Vector2(Mathf.Abs(s.cos) * s.h.x + Mathf.Abs(s.sin) * s.h.y, Mathf.Abs(s.sin) * s.h.x + Mathf.Abs(s.cos) * s.h.y);
    }
}
