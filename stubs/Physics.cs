// Stand-in for the Unity engine's physics (Rigidbody, Collider, BoxCollider, Collision): plain
// gravity and velocity, frozen axes, solid colliders without a body, axis-aligned box contacts that
// send OnCollisionEnter / OnTriggerEnter, friction on the ground. No slopes, no rotation dynamics
// beyond spin.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);
        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += mode switch
            {
                ForceMode.Force => force * (Time.fixedDeltaTime / mass),
                _ => force
            };
        }
        public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z));
        /// <summary>
        /// This stub divides the torque by mass. Unity divides it by the body's inertia tensor, so
        /// spin here ignores shape and size.
        /// </summary>
        public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * (Time.fixedDeltaTime / mass); }

        internal bool Frozen(RigidbodyConstraints c) => (constraints & c) != 0;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center, size = Vector3.one;

        /// <summary>
        /// The box stays axis-aligned and ignores rotation in this stub. The center is added in
        /// world units, without the object's scale or rotation. In Unity a BoxCollider's center and
        /// size are in local space and turn with the object.
        /// </summary>
        internal (Vector3 min, Vector3 max) Bounds
        {
            get
            {
                var s = Vector3.Scale(transform.lossyScale, size);
                var half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
                var c = transform.position + center;
                return (c - half, c + half);
            }
        }
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    internal static class PhysicsWorld
    {
        const float Gravity = -9.81f, Touch = 0.01f, Friction = 0.6f;
        internal static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        internal static void Step(float dt)
        {
            var colliders = Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var solids = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() == null).ToList();

            foreach (var rb in Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (rb.isKinematic) continue;
                var v = rb.velocity;
                if (rb.useGravity) v.y += Gravity * dt;
                if (rb.Frozen(RigidbodyConstraints.FreezePositionX)) v.x = 0;
                if (rb.Frozen(RigidbodyConstraints.FreezePositionY)) v.y = 0;
                if (rb.Frozen(RigidbodyConstraints.FreezePositionZ)) v.z = 0;
                rb.velocity = v;
                var t = rb.transform;
                t.position += v * dt;
                var w = rb.angularVelocity;
                if (!rb.Frozen(RigidbodyConstraints.FreezeRotation) && w.magnitude > 0)
                    t.rotation = Quaternion.Euler(w * (dt * 57.29578f)) * t.rotation;

                // A body that sinks into a solid collider is set back on its top.
                var own = rb.GetComponent<Collider>();
                if (own == null || !own.enabled || own.isTrigger) continue;
                foreach (var s in solids)
                {
                    var (a0, a1) = own.Bounds; var (b0, b1) = s.Bounds;
                    if (!Overlap(a0, a1, b0, b1, 0)) continue;
                    // The body is always lifted onto the solid's top, whatever side it came in
                    // from. Unity pushes overlapping bodies apart along the shortest way out.
                    t.position += new Vector3(0, b1.y - a0.y, 0);
                    // Resting on it, the body loses sideways speed to friction.
                    var flat = new Vector3(rb.velocity.x, 0, rb.velocity.z);
                    float speed = flat.magnitude, slowed = Math.Max(0, speed - Friction * -Gravity * dt);
                    rb.velocity = (speed > 0 ? flat * (slowed / speed) : flat) + new Vector3(0, Math.Max(0, rb.velocity.y), 0);
                }
            }

            var now = new HashSet<(int, int)>();
            var bounds = colliders.Select(c => (c, c.Bounds, body: c.GetComponent<Rigidbody>() != null)).ToList();
            for (int i = 0; i < bounds.Count; i++)
                for (int j = i + 1; j < bounds.Count; j++)
                {
                    var a = bounds[i]; var b = bounds[j];
                    if (!a.body && !b.body) continue;
                    if (!Overlap(a.Bounds.Item1, a.Bounds.Item2, b.Bounds.Item1, b.Bounds.Item2, Touch)) continue;
                    var key = (Math.Min(a.c.id, b.c.id), Math.Max(a.c.id, b.c.id));
                    now.Add(key);
                    if (contacts.Contains(key)) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    Notify(a.c, b.c, trigger);
                    Notify(b.c, a.c, trigger);
                }
            contacts = now;
        }

        static void Notify(Collider self, Collider other, bool trigger)
        {
            if (self.destroyed) return;
            foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (trigger) Engine.Send(mb, "OnTriggerEnter", other);
                else Engine.Send(mb, "OnCollisionEnter", new Collision { collider = other });
        }

        static bool Overlap(Vector3 a0, Vector3 a1, Vector3 b0, Vector3 b1, float slack) =>
            a0.x < b1.x + slack && b0.x < a1.x + slack && a0.y < b1.y + slack && b0.y < a1.y + slack && a0.z < b1.z + slack && b0.z < a1.z + slack;
    }
}
