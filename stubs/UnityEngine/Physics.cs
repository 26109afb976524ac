// Stand-in for Unity's 2D physics, plain: dynamic bodies fall and turn, and stop where they hit a solid
// collider; boxes and circles are overlap-tested for trigger and collision messages between different
// root objects; joints keep their settings but exert no force and never break.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public bool simulated = true;
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.rotation.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0, 0, value); } }

        // A torque changes the angular velocity over one physics step (unit inertia).
        public void AddTorque(float torque) { if (bodyType == RigidbodyType2D.Dynamic) angularVelocity += torque * Time.fixedDeltaTime * Mathf.Rad2Deg; }
        /// <summary>
        /// The position is set at once in this stub; Unity's MovePosition moves the body during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }
        public void MoveRotation(float angle) { rotation = angle; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal Vector2 center { get { return transform.TransformPoint(offset); } }
        internal bool solid { get { return !isTrigger; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal Vector2 half { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2f; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Vector2 relativeVelocity;
        public ContactPoint2D[] contacts;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public bool enableCollision;
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
        public Vector2 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public bool autoConfigureDistance = true;
        public float distance = 1f;
        public float dampingRatio;
        public float frequency = 1f;
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor;
    }

    public static class Physics2D
    {
        const float Skin = 0.05f;
        internal static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();

        static List<Collider2D> Colliders()
        {
            return Engine.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider2D>()
                .Where(c => c.enabled && (c.attachedRigidbody == null || c.attachedRigidbody.simulated)).ToList();
        }

        static bool InMask(Collider2D c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        /// <summary>
        /// This stub tests the overlap at the moment of the call, within Skin, and skips colliders
        /// under the same root. Unity answers from the contacts found in the last physics step.
        /// </summary>
        public static bool IsTouchingLayers(Collider2D collider, int layerMask)
        {
            if (collider == null) return false;
            var root = collider.transform.root;
            return Colliders().Any(c => c.transform.root != root && InMask(c, layerMask) && Overlap(collider, c, Skin));
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Colliders().FirstOrDefault(c => InMask(c, layerMask) && Distance(c, point) <= radius);
        }

        // Moves the bodies, stops dynamic ones at solid colliders, then sends the trigger and collision messages.
        internal static void Step(float dt)
        {
            var all = Colliders();
            var hits = new Dictionary<Tuple<Collider2D, Collider2D>, Vector2>();
            foreach (var rb in all.Select(c => c.attachedRigidbody).Where(r => r != null).Distinct().ToList())
            {
                if (rb.bodyType == RigidbodyType2D.Static) continue;
                // Gravity is fixed at (0, -9.81) here; Unity takes it from the settable
                // Physics2D.gravity, which has the same default.
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += new Vector2(0, -9.81f) * rb.gravityScale * dt;
                Vector3 from = rb.transform.position;
                Quaternion fromRot = rb.transform.rotation;
                Vector3 move = (Vector3)(rb.velocity * dt);
                float turn = rb.angularVelocity * dt;
                var own = all.Where(c => c.attachedRigidbody == rb).ToList();
                var solids = all.Where(c => c.solid && c.transform.root != rb.transform.root).ToList();
                var before = new HashSet<Collider2D>(solids.Where(s => own.Any(o => o.solid && Overlap(o, s, 0))));
                Func<float, List<Collider2D>> blocked = f =>
                {
                    rb.transform.position = from + move * f;
                    rb.transform.rotation = Quaternion.Euler(0, 0, turn * f) * fromRot;
                    return rb.bodyType != RigidbodyType2D.Dynamic ? new List<Collider2D>()
                        : solids.Where(s => !before.Contains(s) && own.Any(o => o.solid && Overlap(o, s, 0))).ToList();
                };
                var hit = blocked(1f);
                if (hit.Count == 0) continue;
                float lo = 0f, hi = 1f;
                for (int i = 0; i < 6; i++) { float mid = (lo + hi) / 2f; if (blocked(mid).Count == 0) lo = mid; else hi = mid; }
                blocked(lo);
                foreach (var s in hit)
                    foreach (var o in own.Where(o => o.solid))
                        hits[Key(o, s)] = rb.velocity - (s.attachedRigidbody != null ? s.attachedRigidbody.velocity : Vector2.zero);
                rb.velocity = Vector2.zero;
                rb.angularVelocity = 0f;
            }
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // A trigger pair passes this test even when neither collider has a
                    // Rigidbody2D. Unity sends no trigger messages unless one of the two has a
                    // body.
                    if (a.transform.root == b.transform.root || !(a.isTrigger || b.isTrigger || Dynamic(a) || Dynamic(b))) continue;
                    if (Overlap(a, b, Skin)) now.Add(Key(a, b));
                }
            foreach (var pair in now.Where(p => !contacts.Contains(p)).ToList())
            {
                Collider2D a = pair.Item1, b = pair.Item2;
                if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); continue; }
                Vector2 rel;
                if (!hits.TryGetValue(pair, out rel)) rel = Velocity(a) - Velocity(b);
                Send(a, "OnCollisionEnter2D", Collision(a, b, rel));
                Send(b, "OnCollisionEnter2D", Collision(b, a, rel));
            }
            // Only trigger exits are sent in this stub. Unity also sends OnCollisionExit2D, and
            // the Stay messages for triggers and collisions.
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList())
                if ((pair.Item1.isTrigger || pair.Item2.isTrigger) && pair.Item1 && pair.Item2)
                {
                    Send(pair.Item1, "OnTriggerExit2D", pair.Item2);
                    Send(pair.Item2, "OnTriggerExit2D", pair.Item1);
                }
            contacts = now;
        }

        static Tuple<Collider2D, Collider2D> Key(Collider2D a, Collider2D b)
        {
            return a.GetHashCode() < b.GetHashCode() ? Tuple.Create(a, b) : Tuple.Create(b, a);
        }

        static bool Dynamic(Collider2D c) { var rb = c.attachedRigidbody; return rb != null && rb.bodyType == RigidbodyType2D.Dynamic; }
        static Vector2 Velocity(Collider2D c) { var rb = c.attachedRigidbody; return rb != null ? rb.velocity : Vector2.zero; }

        static Collision2D Collision(Collider2D self, Collider2D other, Vector2 rel)
        {
            Vector2 point = Closest(other, self.center);
            Vector2 normal = ((Vector2)self.center - point).normalized;
            return new Collision2D { gameObject = other.gameObject, relativeVelocity = rel, contacts = new[] { new ContactPoint2D { point = point, normal = normal } } };
        }

        static void Send(Collider2D c, string message, object arg)
        {
            if (!c || !c.gameObject.activeInHierarchy) return;
            // Disabled scripts are skipped here, while Unity also sends collision and trigger
            // messages to disabled MonoBehaviours.
            foreach (var mb in c.GetComponents<MonoBehaviour>()) if (mb.enabled) Engine.Call(mb, message, arg);
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject)
                foreach (var mb in rb.GetComponents<MonoBehaviour>()) if (mb.enabled) Engine.Call(mb, message, arg);
        }

        // Closest point of a collider's shape to p (p itself when inside).
        static Vector2 Closest(Collider2D c, Vector2 p)
        {
            var circle = c as CircleCollider2D;
            Vector2 center = c.center;
            if (circle != null)
            {
                Vector2 d = p - center;
                return d.magnitude <= circle.worldRadius ? p : center + d.normalized * circle.worldRadius;
            }
            var box = (BoxCollider2D)c;
            Quaternion rot = c.transform.rotation;
            Vector2 local = Quaternion.Inverse(rot) * (Vector3)(p - center);
            Vector2 h = box.half;
            local = new Vector2(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y));
            return center + (Vector2)(rot * (Vector3)local);
        }

        static float Distance(Collider2D c, Vector2 p) { return (Closest(c, p) - p).magnitude; }

        static Vector2[] Corners(BoxCollider2D b)
        {
            Vector2 c = b.center, h = b.half;
            Quaternion r = b.transform.rotation;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }
                .Select(v => c + (Vector2)(r * (Vector3)v)).ToArray();
        }

        static bool Overlap(Collider2D a, Collider2D b, float skin)
        {
            var ca = a as CircleCollider2D;
            var cb = b as CircleCollider2D;
            if (ca != null && cb != null) return ((Vector2)a.center - (Vector2)b.center).magnitude <= ca.worldRadius + cb.worldRadius + skin;
            if (ca != null) return Distance(b, a.center) <= ca.worldRadius + skin;
            if (cb != null) return Distance(a, b.center) <= cb.worldRadius + skin;
            Vector2[] pa = Corners((BoxCollider2D)a), pb = Corners((BoxCollider2D)b);
            foreach (var poly in new[] { pa, pb })
                for (int i = 0; i < 2; i++)
                {
                    Vector2 axis = (poly[i + 1] - poly[i]).normalized;
                    axis = new Vector2(-axis.y, axis.x);
                    float minA = pa.Min(p => Vector2.Dot(p, axis)), maxA = pa.Max(p => Vector2.Dot(p, axis));
                    float minB = pb.Min(p => Vector2.Dot(p, axis)), maxB = pb.Max(p => Vector2.Dot(p, axis));
                    if (maxA + skin < minB || maxB + skin < minA) return false;
                }
            return true;
        }
    }
}
