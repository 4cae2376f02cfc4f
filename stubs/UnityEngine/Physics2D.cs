// Part of a plain stand-in for the Unity engine: plain 2D physics (bodies, circle and box colliders, contacts, queries).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f, drag;
        public RigidbodyConstraints2D constraints;
        [NonSerialized] internal Vector2 force;

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.eulerAngles = new Vector3(0, 0, value);
        }
        public void MoveRotation(float angle)
        {
            // The rotation is set at once on the transform, whereas Unity applies MoveRotation
            // during the next physics step.
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) == 0) rotation = angle;
        }
        public void AddForce(Vector2 f) => force += f;
        public void AddRelativeForce(Vector2 f) => force += (Vector2)(Quaternion.Euler(0, 0, rotation) * f);
        /// <summary>
        /// The position argument is ignored, so no torque is produced, unlike Unity, which turns an
        /// off-centre force into torque.
        /// </summary>
        public void AddForceAtPosition(Vector2 f, Vector2 position) => force += f;

        internal bool Movable => (constraints & RigidbodyConstraints2D.FreezePosition) != RigidbodyConstraints2D.FreezePosition;

        /// <summary>
        /// Only the accumulated force and drag change the velocity, so bodies never fall. In Unity,
        /// a body is pulled by Physics2D.gravity scaled by gravityScale by default. Forces are
        /// cleared after each step, just as in Unity.
        /// </summary>
        internal void Integrate(float dt)
        {
            velocity += force / mass * dt;
            velocity *= 1f / (1f + drag * dt);
            force = Vector2.zero;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            if (velocity.x != 0 || velocity.y != 0) transform.position += (Vector3)(velocity * dt);
        }
    }

    internal struct Shape
    {
        public Vector2 c, h;
        public float r;
        public bool box;
        public float X => box ? h.x : r;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parentT)
                {
                    var rb = t.go.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal abstract Shape Shape();
        internal bool Valid => !destroyed && enabled && go.Live && go.activeInHierarchy;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Shape Shape()
        {
            var s = transform.lossyScale;
            return new Shape { c = transform.TransformPoint(offset), r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Shape Shape()
        {
            var s = transform.lossyScale;
            // The half extents take no account of the transform's rotation, so every box is tested
            // as axis-aligned. Unity's BoxCollider2D turns with its transform.
            return new Shape { c = transform.TransformPoint(offset), h = new Vector2(size.x * Math.Abs(s.x) / 2, size.y * Math.Abs(s.y) / 2), box = true };
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;
        public Collider2D collider, otherCollider;
    }

    public class Collision2D
    {
        public Collider2D collider, otherCollider;
        public Rigidbody2D rigidbody;
        public ContactPoint2D[] contacts;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public Transform transform => collider ? collider.transform : null;
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        const float Slop = 0.01f;
        static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in Engine.objects)
                if (go.Live && go.activeInHierarchy)
                    foreach (var c in go.components) if (c is Collider2D col && col.enabled) list.Add(col);
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (var go in Engine.objects.ToArray())
                if (go.Live && go.activeInHierarchy)
                    foreach (var c in go.components) if (c is Rigidbody2D rb) rb.Integrate(dt);

            var cols = Colliders();
            var shapes = cols.Select(c => c.Shape()).ToArray();
            var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(int, int)>();
            // Sweep along x: only pairs whose x extents overlap are tested.
            var order = Enumerable.Range(0, cols.Count).OrderBy(i => shapes[i].c.x - shapes[i].X).ToArray();
            for (int a = 0; a < order.Length; a++)
                for (int b = a + 1; b < order.Length; b++)
                {
                    int i = Math.Min(order[a], order[b]), j = Math.Max(order[a], order[b]);
                    if (shapes[order[b]].c.x - shapes[order[b]].X > shapes[order[a]].c.x + shapes[order[a]].X + Slop) break;
                    if (bodies[i] == null && bodies[j] == null || ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (!Touching(shapes[i], shapes[j], out _, out _, out _)) continue;
                    Contact(cols[i], cols[j], now);
                    shapes[i] = cols[i].Shape();
                    shapes[j] = cols[j].Shape();
                }
            contacts = now;
        }

        static bool Recheck(Collider2D a, Collider2D b, out Vector2 n, out float depth, out Vector2 point)
        {
            n = point = default;
            depth = 0;
            return a.Valid && b.Valid && Touching(a.Shape(), b.Shape(), out n, out depth, out point);
        }

        static void Contact(Collider2D a, Collider2D b, HashSet<(int, int)> now)
        {
            if (!Recheck(a, b, out var n, out var depth, out var point)) return;
            var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
            // Only Enter and Stay messages are ever sent, since pairs that stop touching are just
            // left out of the next set. Unity also sends OnTriggerExit2D and OnCollisionExit2D
            // when contact ends.
            bool stay = contacts.Contains(key);
            now.Add(key);
            if (a.isTrigger || b.isTrigger)
            {
                string msg = stay ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Deliver(a.go, msg, b);
                if (Recheck(a, b, out _, out _, out _)) Deliver(b.go, msg, a);
                return;
            }
            Separate(a.attachedRigidbody, b.attachedRigidbody, n, depth);
            string message = stay ? "OnCollisionStay2D" : "OnCollisionEnter2D";
            Deliver(a.go, message, Hit(b, a, point, n));
            if (Recheck(a, b, out n, out _, out point)) Deliver(b.go, message, Hit(a, b, point, -n));
        }

        static Collision2D Hit(Collider2D other, Collider2D self, Vector2 point, Vector2 normal) => new Collision2D
        {
            collider = other, otherCollider = self, rigidbody = other.attachedRigidbody,
            contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self } },
        };

        static void Deliver(GameObject go, string message, object arg)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) Engine.Send(c, message, arg);
        }

        // n points from b towards a.
        static void Separate(Rigidbody2D a, Rigidbody2D b, Vector2 n, float depth)
        {
            bool ma = a != null && a.Movable, mb = b != null && b.Movable;
            if (depth > 0)
            {
                float share = ma && mb ? depth / 2 : depth;
                if (ma) a.transform.position += (Vector3)(n * share);
                if (mb) b.transform.position -= (Vector3)(n * share);
            }
            if (ma && Vector2.Dot(a.velocity, n) < 0) a.velocity -= n * Vector2.Dot(a.velocity, n);
            if (mb && Vector2.Dot(b.velocity, n) > 0) b.velocity -= n * Vector2.Dot(b.velocity, n);
        }

        static float Sign(float f) => f < 0 ? -1f : 1f;

        // Contact between two shapes (within a small contact offset): normal from b towards a, penetration depth, a point.
        static bool Touching(Shape a, Shape b, out Vector2 n, out float depth, out Vector2 point)
        {
            if (a.box && !b.box)
            {
                bool hit = Touching(b, a, out n, out depth, out point);
                n = -n;
                return hit;
            }
            var d = a.c - b.c;
            if (!a.box)
            {
                if (!b.box)
                {
                    float m = d.magnitude;
                    n = m > 1e-6f ? d / m : Vector2.up;
                    depth = a.r + b.r - m;
                    point = b.c + n * b.r;
                    return depth >= -Slop;
                }
                var q = new Vector2(Mathf.Clamp(a.c.x, b.c.x - b.h.x, b.c.x + b.h.x), Mathf.Clamp(a.c.y, b.c.y - b.h.y, b.c.y + b.h.y));
                var diff = a.c - q;
                float dist = diff.magnitude;
                point = q;
                if (dist > 1e-6f)
                {
                    n = diff / dist;
                    depth = a.r - dist;
                    return depth >= -Slop;
                }
                float fx = b.h.x - Math.Abs(d.x), fy = b.h.y - Math.Abs(d.y);
                n = fx < fy ? new Vector2(Sign(d.x), 0) : new Vector2(0, Sign(d.y));
                depth = a.r + Math.Min(fx, fy);
                return true;
            }
            float ox = a.h.x + b.h.x - Math.Abs(d.x), oy = a.h.y + b.h.y - Math.Abs(d.y);
            n = ox < oy ? new Vector2(Sign(d.x), 0) : new Vector2(0, Sign(d.y));
            depth = Math.Min(ox, oy);
            point = (a.c + b.c) / 2;
            return ox >= -Slop && oy >= -Slop;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            var probe = new Shape { c = point, r = radius };
            return Colliders().Where(c => Touching(probe, c.Shape(), out _, out var depth, out _) && depth > 0).ToArray();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders())
            {
                var s = c.Shape();
                float t;
                Vector2 normal;
                if (!s.box)
                {
                    var m = origin - s.c;
                    float b = Vector2.Dot(m, dir), cc = Vector2.Dot(m, m) - s.r * s.r;
                    if (cc <= 0) { t = 0; normal = -dir; }
                    else
                    {
                        float disc = b * b - cc;
                        if (b > 0 || disc < 0) continue;
                        t = -b - (float)Math.Sqrt(disc);
                        normal = (origin + dir * t - s.c).normalized;
                    }
                }
                else
                {
                    float tmin = 0, tmax = float.PositiveInfinity;
                    normal = -dir;
                    bool miss = false;
                    for (int axis = 0; axis < 2 && !miss; axis++)
                    {
                        float o = axis == 0 ? origin.x : origin.y, dd = axis == 0 ? dir.x : dir.y;
                        float lo = (axis == 0 ? s.c.x - s.h.x : s.c.y - s.h.y), hi = (axis == 0 ? s.c.x + s.h.x : s.c.y + s.h.y);
                        if (Math.Abs(dd) < 1e-9f) { miss = o < lo || o > hi; continue; }
                        float t1 = (lo - o) / dd, t2 = (hi - o) / dd;
                        if (t1 > t2) (t1, t2) = (t2, t1);
                        if (t1 > tmin)
                        {
                            tmin = t1;
                            normal = axis == 0 ? new Vector2(-Math.Sign(dd), 0) : new Vector2(0, -Math.Sign(dd));
                        }
                        tmax = Math.Min(tmax, t2);
                        miss = tmin > tmax;
                    }
                    if (miss) continue;
                    t = tmin;
                }
                if (t <= distance) hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t, normal = normal, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
