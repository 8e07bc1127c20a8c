// Stand-in for Unity's 2D physics (Rigidbody2D, CircleCollider2D, BoxCollider2D, Physics2D):
// bodies move each fixed step; a new overlap of two enabled colliders sends OnTriggerEnter2D
// when either is a trigger, or OnCollisionEnter2D when one is Dynamic, which is first set back to
// touching distance and, if still Dynamic after the handlers, bounces off the other. Boxes are
// axis-aligned. Casts are swept circles against the colliders in the layer mask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Here velocity changes at once in both modes, whereas Unity applies a Force during
            // the next physics step, so Unity's velocity still reads the old value until then. For
            // example, mass 2, fixedDeltaTime 0.02 and force (0,100) in Force mode add (0,1) here
            // immediately.
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// The center is the object's position with no offset, whereas Unity's Collider2D adds its
        /// offset to it.
        /// </summary>
        internal Vector2 center => transform.position;
        internal Rigidbody2D body => GetComponent<Rigidbody2D>();
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x) * 0.5f, Math.Abs(size.y * s.y) * 0.5f);
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public Collider2D collider;
        public Transform transform => collider == null ? null : collider.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static readonly bool[,] sIgnore = new bool[32, 32];
        static readonly HashSet<(int, int)> sTouching = new HashSet<(int, int)>();

        internal static void Reset()
        {
            Array.Clear(sIgnore, 0, sIgnore.Length);
            sTouching.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            sIgnore[layer1, layer2] = ignore;
            sIgnore[layer2, layer1] = ignore;
        }

        static List<Collider2D> Colliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in Engine.Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                    if (c.enabled) list.Add(c);
            }
            return list;
        }

        // ------------------------------------------------------------ casts

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => CircleCast(origin, 0f, direction, distance, layerMask);

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D { distance = Mathf.Infinity };
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Sweep(origin, radius, d, c, out float t, out Vector2 normal) && t <= distance && t < best.distance)
                {
                    Vector2 at = origin + d * t;
                    best = new RaycastHit2D { distance = t, normal = normal, collider = c, point = at - normal * radius };
                }
            }
            if (best.collider == null) best.distance = 0f;
            return best;
        }

        static bool Sweep(Vector2 o, float r, Vector2 d, Collider2D c, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = -d;
            if (c is CircleCollider2D circle)
            {
                Vector2 m = o - circle.center;
                float rr = r + circle.worldRadius;
                float cc = m.sqrMagnitude - rr * rr;
                if (cc <= 0f) return true;
                float b = Vector2.Dot(m, d);
                float disc = b * b - cc;
                if (b > 0f || disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                normal = (o + d * t - circle.center).normalized;
                return true;
            }
            if (c is BoxCollider2D box)
            {
                Vector2 h = box.half + new Vector2(r, r);
                Vector2 min = box.center - h, max = box.center + h;
                if (o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y) return true;
                float tEnter = 0f, tExit = Mathf.Infinity;
                Vector2 n = Vector2.zero;
                for (int axis = 0; axis < 2; axis++)
                {
                    float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                    if (Math.Abs(da) < 1e-8f)
                    {
                        if (oa < lo || oa > hi) return false;
                        continue;
                    }
                    float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                    float sign = -1f;
                    if (t1 > t2)
                    {
                        float tmp = t1; t1 = t2; t2 = tmp;
                        sign = 1f;
                    }
                    if (t1 > tEnter)
                    {
                        tEnter = t1;
                        n = axis == 0 ? new Vector2(sign, 0f) : new Vector2(0f, sign);
                    }
                    tExit = Math.Min(tExit, t2);
                    if (tEnter > tExit) return false;
                }
                t = tEnter;
                normal = n;
                return true;
            }
            return false;
        }

        // ------------------------------------------------------------ simulation

        internal static void Step(float dt)
        {
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            float speed = 0f;
            foreach (GameObject go in Engine.Objects())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                if (rb == null || rb.bodyType == RigidbodyType2D.Static) continue;
                bodies.Add(rb);
                speed = Math.Max(speed, rb.velocity.magnitude);
            }
            int steps = Math.Min(10, Math.Max(1, (int)Math.Ceiling(speed * dt / 0.1f)));
            float h = dt / steps;
            for (int i = 0; i < steps; i++)
            {
                foreach (Rigidbody2D rb in bodies)
                {
                    if (rb.mbDestroyed || rb.bodyType == RigidbodyType2D.Static) continue;
                    if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * (rb.gravityScale * h);
                    rb.transform.position += (Vector3)(rb.velocity * h);
                    if (rb.angularVelocity != 0f)
                        rb.transform.rotation = Quaternion.Euler(0f, 0f, rb.angularVelocity * h) * rb.transform.rotation;
                }
                Detect();
            }
        }

        static bool IsDynamic(Collider2D c)
        {
            Rigidbody2D rb = c.body;
            return rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
        }

        static bool IsMoving(Collider2D c)
        {
            Rigidbody2D rb = c.body;
            return rb != null && rb.bodyType != RigidbodyType2D.Static;
        }

        static void Detect()
        {
            List<Collider2D> all = Colliders();
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            for (int i = 0; i < all.Count; i++)
            {
                Collider2D a = all[i];
                if (!a.isTrigger && !IsDynamic(a)) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    Collider2D b = all[j];
                    if (a.gameObject == b.gameObject) continue;
                    bool bActive = b.isTrigger || IsDynamic(b);
                    if (bActive && j < i) continue;
                    if (sIgnore[a.gameObject.layer, b.gameObject.layer]) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? !(IsMoving(a) || IsMoving(b)) : !(IsDynamic(a) || IsDynamic(b))) continue;
                    if (!Overlap(a, b, out Vector2 normal, out float depth)) continue;
                    var key = a.mId < b.mId ? (a.mId, b.mId) : (b.mId, a.mId);
                    now.Add(key);
                    if (sTouching.Contains(key)) continue;
                    sTouching.Add(key);
                    if (trigger) Trigger(a, b);
                    else Collide(a, b, normal, depth);
                    if (!a.enabled || a.mbDestroyed || !a.gameObject.activeInHierarchy) break;
                }
            }
            // Only enter messages exist here, so a pair that stays together or separates sends
            // nothing, while Unity also sends OnTriggerStay2D, OnTriggerExit2D, OnCollisionStay2D
            // and OnCollisionExit2D.
            sTouching.IntersectWith(now);
        }

        /// <summary>True when a and b overlap; normal points from b to a.</summary>
        static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal, out float depth)
        {
            normal = Vector2.up;
            depth = 0f;
            if (a is BoxCollider2D && b is CircleCollider2D)
            {
                bool hit = Overlap(b, a, out normal, out depth);
                normal = -normal;
                return hit;
            }
            // Two boxes never report an overlap here, so box-against-box pairs send no trigger or
            // collision message at all, where Unity detects them.
            if (!(a is CircleCollider2D ca)) return false;
            Vector2 c = ca.center;
            float r = ca.worldRadius;
            if (b is CircleCollider2D cb)
            {
                Vector2 diff = c - cb.center;
                float sum = r + cb.worldRadius, dist = diff.magnitude;
                if (dist >= sum - 1e-4f) return false;
                normal = dist > 1e-6f ? diff / dist : Vector2.up;
                depth = sum - dist;
                return true;
            }
            if (b is BoxCollider2D box)
            {
                Vector2 h = box.half, bc = box.center;
                Vector2 q = new Vector2(Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y));
                Vector2 diff = c - q;
                float dist = diff.magnitude;
                if (dist > 1e-6f)
                {
                    if (dist >= r - 1e-4f) return false;
                    normal = diff / dist;
                    depth = r - dist;
                    return true;
                }
                float dx = h.x - Math.Abs(c.x - bc.x), dy = h.y - Math.Abs(c.y - bc.y);
                if (dx < dy)
                {
                    normal = new Vector2(c.x < bc.x ? -1f : 1f, 0f);
                    depth = dx + r;
                }
                else
                {
                    normal = new Vector2(0f, c.y < bc.y ? -1f : 1f);
                    depth = dy + r;
                }
                return true;
            }
            return false;
        }

        static void Broadcast(Collider2D target, string message, object arg)
        {
            foreach (MonoBehaviour mb in target.gameObject.GetComponents<MonoBehaviour>())
                if (mb.mbLive) Engine.Call(mb, message, new object[] { arg });
        }

        static void Trigger(Collider2D a, Collider2D b)
        {
            Broadcast(a, "OnTriggerEnter2D", b);
            Broadcast(b, "OnTriggerEnter2D", a);
        }

        static void Collide(Collider2D a, Collider2D b, Vector2 normal, float depth)
        {
            Collider2D mover = IsDynamic(a) ? a : b;
            Vector2 n = mover == a ? normal : -normal;
            mover.transform.position += (Vector3)(n * depth);
            Broadcast(a, "OnCollisionEnter2D", new Collision2D { collider = b });
            Broadcast(b, "OnCollisionEnter2D", new Collision2D { collider = a });
            Rigidbody2D rb = mover.body;
            if (rb != null && !rb.mbDestroyed && rb.bodyType == RigidbodyType2D.Dynamic && mover.enabled)
            {
                float into = Vector2.Dot(rb.velocity, n);
                // The inward part of the velocity is reflected in full, a perfectly elastic
                // bounce: velocity (0,-5) against n (0,1) gives into = -5 and becomes (0,5).
                // Unity's default material has a bounciness of 0, so Unity removes that inward
                // part instead of reversing it.
                if (into < 0f) rb.velocity -= n * (2f * into);
            }
        }
    }
}
