// Stand-in for Unity's 2D physics: axis-aligned boxes (rotation ignored), falling bodies that rest
// on what lies below them, hinges that hold a body up, contact messages and the queries the game uses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>The Rigidbody2D on this object or its nearest ancestor.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal virtual Vector2 Size => Vector2.zero;
        /// <summary>
        /// Bounds leave out the transform's scale, unlike Unity, which scales a BoxCollider2D's
        /// size by its transform.
        /// </summary>
        internal Vector2 Min => (Vector2)transform.position - Size * 0.5f;
        internal Vector2 Max => (Vector2)transform.position + Size * 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size => size;
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 anchor;
        public Vector2 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }
        /// <summary>The other side's collider and its object.</summary>
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public struct Ray2D
    {
        public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector2 origin { get; }
        public Vector2 direction { get; }
    }

    public static class Physics2D
    {
        const float Gravity = 9.81f;
        const float TouchDistance = 0.01f;
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> LiveColliders() => Scene.objects.ToArray()
            .Where(go => go.activeInHierarchy && !go.Gone)
            .SelectMany(go => go.GetComponents<Collider2D>())
            .Where(c => c.enabled && !c.Gone).ToList();

        static bool Hits(Collider2D c, Vector2 min, Vector2 max) =>
            c.Min.x <= max.x && c.Max.x >= min.x && c.Min.y <= max.y && c.Max.y >= min.y;

        /// <summary>Every collider the ray meets within distance, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            direction = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in LiveColliders())
            {
                double near = 0, far = distance;
                bool hit = true;
                foreach (int axis in new[] { 0, 1 })
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? direction.x : direction.y;
                    float lo = axis == 0 ? c.Min.x : c.Min.y, hi = axis == 0 ? c.Max.x : c.Max.y;
                    if (Math.Abs(d) < 1e-9) { hit &= o >= lo && o <= hi; continue; }
                    double t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (hit && near <= far) hits.Add(new RaycastHit2D { collider = c, distance = (float)near });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>Colliders that meet the rectangle with corners a and b; a flat one still hits.</summary>
        public static Collider2D[] OverlapAreaAll(Vector2 a, Vector2 b)
        {
            var min = new Vector2(Math.Min(a.x, b.x), Math.Min(a.y, b.y));
            var max = new Vector2(Math.Max(a.x, b.x), Math.Max(a.y, b.y));
            return LiveColliders().Where(c => Hits(c, min, max)).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => LiveColliders().Where(c =>
        {
            float dx = Math.Max(c.Min.x - point.x, Math.Max(0, point.x - c.Max.x));
            float dy = Math.Max(c.Min.y - point.y, Math.Max(0, point.y - c.Max.y));
            return dx * dx + dy * dy <= radius * radius;
        }).ToArray();

        static IEnumerable<HingeJoint2D> Joints(Rigidbody2D body) => body.GetComponents<HingeJoint2D>().Where(j => j.enabled && !j.Gone);

        /// <summary>A body falls unless frozen or hung by a hinge on the world or on a body that
        /// doesn't fall.</summary>
        static bool Falls(Rigidbody2D body, HashSet<Rigidbody2D> visiting)
        {
            // Only FreezeAll holds a body still: FreezePositionY alone still lets it fall, unlike
            // Unity, where that flag stops vertical motion.
            if (body.constraints == RigidbodyConstraints2D.FreezeAll) return false;
            if (!visiting.Add(body)) return true;
            foreach (var joint in Joints(body))
            {
                if (joint.connectedBody == null) return false;
                if (!joint.connectedBody.Gone && !Falls(joint.connectedBody, visiting)) return false;
            }
            return true;
        }

        static bool Joined(Rigidbody2D a, Rigidbody2D b) =>
            a != null && b != null && (Joints(a).Any(j => j.connectedBody == b) || Joints(b).Any(j => j.connectedBody == a));

        internal static void Step(float deltaTime)
        {
            var colliders = LiveColliders();
            var bodies = Scene.objects.ToArray().Where(go => go.activeInHierarchy && !go.Gone)
                .SelectMany(go => go.GetComponents<Rigidbody2D>()).Where(b => !b.Gone).ToList();
            // A body is stopped only when it lands on top of another collider; moving sideways or
            // upward it passes through other colliders, which Unity's solid colliders would block.
            foreach (var body in bodies.Where(b => Falls(b, new HashSet<Rigidbody2D>())).ToList())
            {
                body.velocity.y -= Gravity * deltaTime;
                Vector2 delta = body.velocity * deltaTime;
                foreach (var own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
                {
                    foreach (var other in colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body))
                    {
                        bool across = own.Min.x + delta.x < other.Max.x && own.Max.x + delta.x > other.Min.x;
                        float drop = other.Max.y - own.Min.y;
                        if (across && drop <= TouchDistance && drop > delta.y)
                        {
                            delta.y = drop;
                            body.velocity = Vector2.zero;
                        }
                    }
                }
                body.transform.position += (Vector3)delta;
            }

            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (bodyA == bodyB || Joined(bodyA, bodyB)) continue;
                    var margin = new Vector2(TouchDistance, TouchDistance);
                    if (Hits(a, b.Min - margin, b.Max + margin)) touching.Add(a.id < b.id ? (a, b) : (b, a));
                }
            }
            foreach (var (a, b) in touching.Where(pair => !contacts.Contains(pair)).ToList())
            {
                if (a.Gone || b.Gone) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Scene.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    Scene.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Scene.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                    Scene.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
            // Only collision exits are reported: trigger pairs that part send no OnTriggerExit2D,
            // and no Stay messages are sent at all, unlike Unity, which sends both kinds.
            foreach (var (a, b) in contacts.Where(pair => !touching.Contains(pair)).ToList())
            {
                if (a.Gone || b.Gone || a.isTrigger || b.isTrigger) continue;
                Scene.SendAll(a.gameObject, "OnCollisionExit2D", new Collision2D(b));
                Scene.SendAll(b.gameObject, "OnCollisionExit2D", new Collision2D(a));
            }
            contacts.Clear();
            contacts.UnionWith(touching);
        }
    }
}
