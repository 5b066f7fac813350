// Stand-in for Unity's 2D physics (Physics2D, Rigidbody2D, colliders, raycasts, collisions, LayerMask): axis-aligned boxes, pushed apart, no rotation, no joints.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The project's fixed layer table (Unity's built-in layers plus the ones the scripts name).
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast";
            names[4] = "Water"; names[5] = "UI"; names[6] = "Ground";
        }

        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
        public override string ToString() => value.ToString();
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    [Flags]
    public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    /// <summary>Each fixed step: bodies move by their velocity (dynamic ones under gravity), a dynamic body
    /// overlapping a solid box is pushed out along the axis it came in on (else the shorter one) and loses
    /// that part of its velocity, then touching pairs get OnCollision*2D and overlapping triggers
    /// OnTrigger*2D (Enter / Stay / Exit), sent to both sides. Queries see boxes on active objects.</summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;
        public static bool queriesStartInColliders = true;
        public static float defaultContactOffset = 0.01f;
        static Dictionary<(Collider2D a, Collider2D b), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();

        // ---- queries ----
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // The ray is the segment from origin to origin + direction * distance (a negative distance casts backwards).
            Vector2 dir = direction.normalized;
            if (distance < 0f) { dir = -dir; distance = -distance; }
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Queried(layerMask))
            {
                if (RayBox(origin, dir, distance, c.WorldBox(), out float t, out Vector2 normal))
                {
                    if (t == 0f && !queriesStartInColliders) continue;
                    hits.Add(new RaycastHit2D
                    {
                        collider = c, point = origin + dir * t, normal = normal, distance = t,
                        fraction = float.IsInfinity(distance) ? 0f : (distance > 0f ? t / distance : 0f), centroid = origin + dir * t
                    });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>Ray against box (slab test). A ray starting inside hits at once, facing back along the ray.</summary>
        static bool RayBox(Vector2 o, Vector2 d, float maxDist, Box b, out float t, out Vector2 normal)
        {
            t = 0f; normal = -d;
            if (b.Contains(o)) return true;
            float tMin = 0f, tMax = maxDist;
            for (int axis = 0; axis < 2; axis++)
            {
                if (Math.Abs(d[axis]) < 1e-9f)
                {
                    if (o[axis] < b.min[axis] || o[axis] > b.max[axis]) return false;
                    continue;
                }
                float t1 = (b.min[axis] - o[axis]) / d[axis], t2 = (b.max[axis] - o[axis]) / d[axis];
                Vector2 n = Vector2.zero; n[axis] = -1f;
                if (t1 > t2) { (t1, t2) = (t2, t1); n[axis] = 1f; }
                if (t1 > tMin) { tMin = t1; normal = n; }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            t = tMin;
            return true;
        }

        // ---- the simulation step ----
        /// <summary>The colliders taking part: enabled, on active objects, on the given layers, body simulated.</summary>
        internal static IEnumerable<Collider2D> Colliders(int layerMask = AllLayers) =>
            Engine.Active<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (c.attachedRigidbody?.simulated ?? true));
        static IEnumerable<Collider2D> Queried(int layerMask) => Colliders(layerMask).Where(c => !c.isTrigger || queriesHitTriggers);

        /// <summary>
        /// Only the shared-body rule and excludeLayers decide here. Unity also applies the
        /// project's layer collision matrix and any pairs ignored through
        /// Physics2D.IgnoreCollision, and neither has a counterpart in this stub.
        /// </summary>
        static bool Interacts(Collider2D a, Collider2D b)
        {
            if (a.attachedRigidbody != null && ReferenceEquals(a.attachedRigidbody, b.attachedRigidbody)) return false;
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return (a.excludeLayers & (1 << lb)) == 0 && (b.excludeLayers & (1 << la)) == 0;
        }
        // Contacts need a dynamic body on one side (or a kinematic one asking for full contacts).
        static bool Live(Rigidbody2D rb) => rb != null && (rb.bodyType == RigidbodyType2D.Dynamic || (rb.bodyType == RigidbodyType2D.Kinematic && rb.useFullKinematicContacts));

        internal static void Step(float dt)
        {
            var bodies = Engine.Active<Rigidbody2D>().Where(b => b.simulated).ToList();
            var before = new Dictionary<Rigidbody2D, Vector2>();
            foreach (Rigidbody2D rb in bodies)
            {
                before[rb] = rb.position;
                rb.Integrate(dt);
            }
            var colliders = Colliders().ToList();
            foreach (Rigidbody2D rb in bodies.Where(b => b.bodyType == RigidbodyType2D.Dynamic))
                foreach (Collider2D own in colliders.Where(c => !c.isTrigger && ReferenceEquals(c.attachedRigidbody, rb)).ToList())
                    PushOut(rb, own, before[rb] - rb.position, colliders);

            // Contacts this step, compared with the last: Enter / Stay / Exit to the scripts of both sides.
            var now = new Dictionary<(Collider2D a, Collider2D b), bool>();
            foreach (Collider2D a in colliders)
            {
                if (!Live(a.attachedRigidbody)) continue;
                Box ba = a.WorldBox();
                foreach (Collider2D b in colliders)
                {
                    if (ReferenceEquals(a, b) || now.ContainsKey((b, a)) || !Interacts(a, b)) continue;
                    Box bb = b.WorldBox();
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? Box.Gap(ba, bb) <= 0f : Box.Touching(ba, bb, defaultContactOffset)) now[(a, b)] = trigger;
                }
            }
            var old = touching;
            touching = now;
            foreach (var pair in now)
            {
                bool stay = old.ContainsKey(pair.Key) || old.ContainsKey((pair.Key.b, pair.Key.a));
                Report(pair.Key.a, pair.Key.b, pair.Value, stay ? "Stay2D" : "Enter2D");
            }
            foreach (var pair in old)
                if (!now.ContainsKey(pair.Key) && !now.ContainsKey((pair.Key.b, pair.Key.a)))
                    Report(pair.Key.a, pair.Key.b, pair.Value, "Exit2D");
        }

        static void PushOut(Rigidbody2D rb, Collider2D own, Vector2 moved, List<Collider2D> colliders)
        {
            // Largest overlaps first, so a box sliding over a row of boxes is not caught on their seams.
            var others = colliders.Where(c => !c.isTrigger && !ReferenceEquals(c.attachedRigidbody, rb) && Interacts(own, c))
                                  .OrderByDescending(c => Box.OverlapArea(own.WorldBox(), c.WorldBox())).ToList();
            foreach (Collider2D other in others)
            {
                Box a = own.WorldBox(), b = other.WorldBox();
                float ox = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
                float oy = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
                if (ox <= 0f || oy <= 0f) continue;
                // The axis it came in on (from where it was before this step), else the shorter one.
                Box prev = new Box(a.min + moved, a.max + moved);
                bool wasApartX = prev.max.x <= b.min.x || prev.min.x >= b.max.x, wasApartY = prev.max.y <= b.min.y || prev.min.y >= b.max.y;
                int axis = wasApartY && !wasApartX ? 1 : wasApartX && !wasApartY ? 0 : (ox < oy ? 0 : 1);
                float sign = a.center[axis] >= b.center[axis] ? 1f : -1f;
                if (axis == 1 && wasApartY) sign = prev.min.y >= b.max.y ? 1f : -1f;
                if (axis == 0 && wasApartX) sign = prev.min.x >= b.max.x ? 1f : -1f;
                float depth = axis == 0 ? ox : oy;
                Rigidbody2D otherRb = other.attachedRigidbody;
                bool share = otherRb != null && otherRb.bodyType == RigidbodyType2D.Dynamic;
                // Two dynamic bodies each move half the depth because bodies have no mass here,
                // while Unity splits the correction by mass. For example, a depth of 0.2 along x
                // moves each body by 0.1.
                Vector2 push = Vector2.zero; push[axis] = sign * depth * (share ? 0.5f : 1f);
                rb.transform.position += (Vector3)push;
                if (share) otherRb.transform.position -= (Vector3)push;
                Vector2 v = rb.linearVelocity;
                // Only the part of the velocity heading into the contact is cleared, so nothing
                // slows sliding and nothing bounces. Unity applies physics-material friction even
                // when no material is assigned.
                if (v[axis] * sign < 0f) { v[axis] = 0f; rb.linearVelocity = v; }
                if (share)
                {
                    Vector2 ov = otherRb.linearVelocity;
                    if (ov[axis] * sign > 0f) { ov[axis] = 0f; otherRb.linearVelocity = ov; }
                }
            }
        }

        static void Report(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            if (trigger)
            {
                Send(a, "OnTrigger" + phase, b);
                Send(b, "OnTrigger" + phase, a);
                return;
            }
            Vector2 n = Box.Normal(a.WorldBox(), b.WorldBox());
            Send(a, "OnCollision" + phase, new Collision2D(a, b, n));
            Send(b, "OnCollision" + phase, new Collision2D(b, a, -n));
        }
        static void Send(Collider2D to, string message, object arg)
        {
            foreach (GameObject g in new[] { to.gameObject, to.attachedRigidbody?.gameObject }.Distinct())
                // An Exit also reaches a side whose collider was switched off (callbacksOnDisable).
                if (g != null && !g.destroyed && (g.activeInHierarchy || message.EndsWith("Exit2D"))) Engine.SendMessage(g, message, arg);
        }

        internal static void Reset() { touching.Clear(); }
    }

    /// <summary>An axis-aligned box in world space.</summary>
    internal readonly struct Box
    {
        public readonly Vector2 min, max;
        public Box(Vector2 min, Vector2 max) { this.min = min; this.max = max; }
        public Vector2 center => (min + max) / 2f;
        public bool Contains(Vector2 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
        /// <summary>Separation between two boxes (negative: how deep they overlap along the shallower axis).</summary>
        public static float Gap(Box a, Box b)
        {
            float gx = Math.Max(a.min.x - b.max.x, b.min.x - a.max.x), gy = Math.Max(a.min.y - b.max.y, b.min.y - a.max.y);
            if (gx > 0f && gy > 0f) return (float)Math.Sqrt(gx * gx + gy * gy);
            return Math.Max(gx, gy);
        }
        /// <summary>Within the contact offset along one axis while overlapping along the other.</summary>
        public static bool Touching(Box a, Box b, float offset)
        {
            float gx = Math.Max(a.min.x - b.max.x, b.min.x - a.max.x), gy = Math.Max(a.min.y - b.max.y, b.min.y - a.max.y);
            return gx <= offset && gy <= offset && (gx < 0f || gy < 0f);
        }
        public static float OverlapArea(Box a, Box b) =>
            Math.Max(0f, Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x)) * Math.Max(0f, Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y));
        /// <summary>The contact normal for a, pointing from b towards a along the axis they are least into each other.</summary>
        public static Vector2 Normal(Box a, Box b)
        {
            float gx = Math.Max(a.min.x - b.max.x, b.min.x - a.max.x), gy = Math.Max(a.min.y - b.max.y, b.min.y - a.max.y);
            if (gy >= gx) return new Vector2(0f, a.center.y >= b.center.y ? 1f : -1f);
            return new Vector2(a.center.x >= b.center.x ? 1f : -1f, 0f);
        }
    }

    public class Rigidbody2D : Component
    {
        Vector2 velocityValue;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints;
        public bool simulated = true;
        public bool useFullKinematicContacts;
        public float gravityScale = 1f;
        public float linearDamping;
        public Rigidbody2D() { Engine.Track(this); }

        public Vector2 linearVelocity { get => velocityValue; set => velocityValue = value; }
        public float linearVelocityY { get => velocityValue.y; set => velocityValue.y = value; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Static) return;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocityValue += Physics2D.gravity * gravityScale * dt;
                velocityValue *= 1f / (1f + dt * linearDamping);
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocityValue.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocityValue.y = 0f;
            position += velocityValue * dt;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public LayerMask excludeLayers;
        protected Collider2D() { Engine.Track(this); }
        public Rigidbody2D attachedRigidbody => transform.GetComponentInParent<Rigidbody2D>(true);
        /// <summary>The collider's box in its own space (before offset and transform).</summary>
        internal abstract Vector2 LocalSize { get; }
        internal virtual Vector2 LocalCenter => offset;
        internal Box WorldBox()
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = transform.TransformPoint(LocalCenter);
            Vector2 half = new Vector2(Math.Abs(LocalSize.x * s.x), Math.Abs(LocalSize.y * s.y)) / 2f;
            return new Box(c - half, c + half);
        }

        public Vector2 ClosestPoint(Vector2 position) { Box b = WorldBox(); return Vector2.Max(b.min, Vector2.Min(b.max, position)); }
        public ColliderDistance2D Distance(Collider2D other)
        {
            Box a = WorldBox(), b = other.WorldBox();
            Vector2 n = -Box.Normal(a, b);
            return new ColliderDistance2D
            {
                distance = Box.Gap(a, b), normal = n, isValid = true,
                pointA = ClosestPoint(b.center), pointB = other.ClosestPoint(a.center)
            };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        internal override Vector2 LocalSize => size + Vector2.one * (2f * edgeRadius);
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);
        /// <summary>
        /// The size is used as a plain box, so the capsule's rounded ends act as solid corners,
        /// unlike Unity.
        /// </summary>
        internal override Vector2 LocalSize => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// A circle is tested as its square bounding box, 2 * radius on a side, so its corners
        /// register hits and contacts that Unity's round shape would miss.
        /// </summary>
        internal override Vector2 LocalSize => Vector2.one * (2f * radius);
    }

    public struct RaycastHit2D
    {
        public Vector2 point, normal, centroid;
        public float distance, fraction;
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct ColliderDistance2D
    {
        public float distance;
        public Vector2 pointA, pointB, normal;
        public bool isValid;
    }

    public struct ContactPoint2D
    {
        public Vector2 point, normal, relativeVelocity;
        public float separation;
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    /// <summary>A collision as seen by otherCollider (the receiving side); collider is the one it touched.</summary>
    public class Collision2D
    {
        readonly ContactPoint2D[] points;
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Vector2 relativeVelocity { get; }
        public ContactPoint2D GetContact(int index) => points[index];

        internal Collision2D(Collider2D self, Collider2D other, Vector2 normal)
        {
            collider = other; otherCollider = self;
            Vector2 va = self.attachedRigidbody?.linearVelocity ?? Vector2.zero, vb = other.attachedRigidbody?.linearVelocity ?? Vector2.zero;
            relativeVelocity = vb - va;
            Box a = self.WorldBox(), b = other.WorldBox();
            // The contact lies on the touching faces, in the middle of their shared span.
            Vector2 p = a.center;
            int axis = normal.x != 0f ? 0 : 1, across = 1 - axis;
            p[axis] = normal[axis] > 0f ? a.min[axis] : a.max[axis];
            p[across] = (Math.Max(a.min[across], b.min[across]) + Math.Min(a.max[across], b.max[across])) / 2f;
            // Each collision gets one contact point, in the middle of the shared face span. In
            // Unity, a box resting on a face typically reports two points.
            points = new[] { new ContactPoint2D { point = p, normal = normal, separation = Box.Gap(a, b), relativeVelocity = relativeVelocity, collider = other, otherCollider = self } };
        }
    }
}
