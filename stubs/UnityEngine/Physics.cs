// Stand-in for the Unity engine: rigidbodies, colliders with world bounds, trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only Impulse is defined here, while Unity's ForceMode also has Force, Acceleration and
    /// VelocityChange.
    /// </summary>
    public enum ForceMode { Impulse = 1 }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        internal Vector3 _angularVelocity;

        // an impulse (the only mode the game uses) at a point: the body's momentum and spin change at once
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            // The mode argument is ignored, and the spin change is divided by mass alone, unlike
            // Unity, which treats each ForceMode differently and uses the body's inertia tensor
            // for torque; e.g. force (0,0,2) applied 1 unit to the right of a mass-2 body adds
            // (0,0,1) to velocity and cross((1,0,0),(0,0,2))/2 = (0,-1,0) to angular velocity.
            if (isKinematic) return;
            velocity += force / mass;
            _angularVelocity += Vector3.Cross(position - transform.position, force) / mass;
        }

        // no gravity and no ground in the stand-in: a free body keeps its velocity (less drag)
        internal void Move(float dt)
        {
            if (isKinematic) return;
            if (drag > 0) velocity *= Math.Max(0, 1 - drag * dt);
            if (angularDrag > 0) _angularVelocity *= Math.Max(0, 1 - angularDrag * dt);
            transform.position += velocity * dt;
            float w = _angularVelocity.magnitude;
            if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, _angularVelocity / w) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal virtual bool IsSphere => false;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        // the world axis-aligned box around the (possibly rotated, scaled) box
        public override Bounds bounds
        {
            get
            {
                var t = transform; Vector3 s = t.lossyScale; Quaternion r = t.rotation;
                Vector3 e = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
                Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
                var ext = new Vector3(
                    Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
                    Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
                    Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
                return new Bounds(t.TransformPoint(center), ext * 2);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override bool IsSphere => true;
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * r));
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public Vector3 impulse { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }

    public static class Physics
    {
        static readonly Dictionary<(Collider, Collider), bool> _touching = new Dictionary<(Collider, Collider), bool>();
        internal static void ResetState() => _touching.Clear();

        static bool Live(Collider c) => c.enabled && !c._destroyed && c.gameObject.activeInHierarchy;

        static bool Overlap(Collider a, Bounds ba, Collider b, Bounds bb)
        {
            if (a.IsSphere && b.IsSphere) return (ba.center - bb.center).magnitude <= ba.extents.x + bb.extents.x;
            // A box, in this branch and below, is tested through its world axis-aligned bounds, so
            // a rotated box reports overlap sooner than in Unity, which tests the actual shapes.
            if (a.IsSphere || b.IsSphere)
            {
                Bounds s = a.IsSphere ? ba : bb, box = a.IsSphere ? bb : ba;
                return (box.ClosestPoint(s.center) - s.center).magnitude <= s.extents.x;
            }
            return ba.Intersects(bb);
        }

        // one physics step: move free bodies, then send trigger and collision messages for overlapping pairs
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime * Time.timeScale;
            foreach (var rb in Engine.Components<Rigidbody>()) if (rb.gameObject.activeInHierarchy) rb.Move(dt);
            var cols = Engine.Components<Collider>().Where(Live).Select(c => (c, rb: c.attachedRigidbody, b: c.bounds)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var (a, ra, ba) = cols[i];
                    var (b, rb, bb) = cols[j];
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    if (!Overlap(a, ba, b, bb)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(key);
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool started = !_touching.ContainsKey(key);
                    _touching[key] = trigger;
                    // only the messages the game handles: no Stay messages, no OnCollisionExit
                    if (!started || !Live(a) || !Live(b)) continue;
                    if (trigger) { TriggerMsg("OnTriggerEnter", a, b); continue; }
                    if ((ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    // Only messages are sent: velocities stay as they are and the bodies move on
                    // through each other, unlike Unity, which also pushes colliding bodies apart.
                    Send(a, "OnCollisionEnter", Hit(a, b, ra, rb)); Send(b, "OnCollisionEnter", Hit(b, a, rb, ra));
                }
            foreach (var kv in _touching.ToList())
            {
                if (now.Contains(kv.Key)) continue;
                _touching.Remove(kv.Key);
                var (a, b) = kv.Key;
                if (kv.Value && Live(a) && Live(b)) TriggerMsg("OnTriggerExit", a, b);
            }
        }
        static void TriggerMsg(string msg, Collider a, Collider b) { Send(a, msg, b); Send(b, msg, a); }
        // the collision as the receiver (self) sees it: the impulse it took, one contact point
        static Collision Hit(Collider self, Collider other, Rigidbody rs, Rigidbody ro)
        {
            Vector3 vs = rs != null ? rs.velocity : Vector3.zero, vo = ro != null ? ro.velocity : Vector3.zero;
            float ms = rs != null && !rs.isKinematic ? rs.mass : float.PositiveInfinity;
            float mo = ro != null && !ro.isKinematic ? ro.mass : float.PositiveInfinity;
            float reduced = float.IsInfinity(ms) ? (float.IsInfinity(mo) ? 0 : mo) : float.IsInfinity(mo) ? ms : ms * mo / (ms + mo);
            Bounds bs = self.bounds, bo = other.bounds;
            Vector3 lo = Vector3.Max(bs.min, bo.min), hi = Vector3.Min(bs.max, bo.max);
            return new Collision
            {
                collider = other,
                impulse = (vo - vs) * reduced,
                contacts = new[] { new ContactPoint { point = (lo + hi) / 2 } },
            };
        }
        // to the collider's own object and, if elsewhere, its rigidbody's object
        static void Send(Collider c, string msg, object arg)
        {
            var targets = new List<GameObject> { c.gameObject };
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var mb in go._components.OfType<MonoBehaviour>().ToList())
                    if (!mb._destroyed && mb.isActiveAndEnabled) Engine.Send(mb, msg, arg);
        }

    }
}
