// Plain stand-in for the game engine: physics with axis-aligned boxes only. Rigidbody (gravity,
// forces, MovePosition, push-out from solid colliders), BoxCollider and SphereCollider bounds,
// trigger and collision messages, IgnoreCollision, and the OverlapSphere, OverlapBox and Raycast
// queries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public static class Physics
    {
        private struct Entry
        {
            public Collider Collider;
            public Rigidbody Body;
        }

        // Unordered pairs of colliders, compared by reference: Object.Equals takes any two
        // destroyed objects for equal.
        private sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) p, (Collider, Collider) q)
            {
                return (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2))
                    || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
            }

            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
            }
        }

        // Boxes this close count as touching, so a body pushed out onto the floor stays in
        // contact with it and finds it in its ground checks.
        private const float ContactOffset = 0.001f;
        // The engine's default friction: sliding loses this share of the speed a contact stops.
        private const float Friction = 0.6f;
        // Every layer but Ignore Raycast, the engine's default for raycasts.
        private const int DefaultRaycastLayers = ~(1 << 2);

        private static readonly HashSet<(Collider, Collider)> Ignored = new HashSet<(Collider, Collider)>(new PairComparer());
        private static readonly HashSet<(int, int)> IgnoredLayers = new HashSet<(int, int)>();
        private static HashSet<(Collider, Collider)> Contacts = new HashSet<(Collider, Collider)>(new PairComparer());

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore)
            {
                Ignored.Add((collider1, collider2));
            }
            else
            {
                Ignored.Remove((collider1, collider2));
            }
        }

        /// <summary>
        /// The project's layer collision matrix: colliders on these two layers neither touch nor
        /// send contact messages.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            (int, int) pair = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
            if (ignore)
            {
                IgnoredLayers.Add(pair);
            }
            else
            {
                IgnoredLayers.Remove(pair);
            }
        }

        private static bool Ignores(Collider a, Collider b)
        {
            int layerA = a.gameObject.layer, layerB = b.gameObject.layer;
            return Ignored.Contains((a, b)) || IgnoredLayers.Contains(layerA < layerB ? (layerA, layerB) : (layerB, layerA));
        }

        /// <summary>
        /// Colliders whose box comes within radius of position, triggers included.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Gather().Select(e => e.Collider).Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 closest = Vector3.Max(b.min, Vector3.Min(b.max, position));
                return (closest - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        /// <summary>
        /// Colliders whose box touches the box given, triggers included; orientation is ignored.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            Bounds box = new Bounds(center, halfExtents * 2f);
            return Gather().Select(e => e.Collider).Where(c => Touching(box, c.bounds)).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// The nearest collider on layerMask whose box the ray enters within maxDistance, triggers
        /// included. As in the engine, a collider whose box holds the origin is not hit.
        /// </summary>
        private static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero)
            {
                return false;
            }
            float nearest = float.PositiveInfinity;
            foreach (Entry e in Gather())
            {
                if ((layerMask & (1 << e.Collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds b = e.Collider.bounds;
                float enter = 0f;
                float exit = maxDistance;
                bool inside = true;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = Get(origin, i);
                    float d = Get(dir, i);
                    float min = Get(b.min, i);
                    float max = Get(b.max, i);
                    inside &= o >= min && o <= max;
                    if (d == 0f)
                    {
                        miss = o < min || o > max;
                        continue;
                    }
                    float t1 = (min - o) / d;
                    float t2 = (max - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                    miss = enter > exit;
                }
                if (!miss && !inside && enter < nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit(e.Collider, origin + dir * enter, enter);
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// One physics step: moves the bodies, pushes them out of solid colliders, then sends
        /// the trigger and collision messages.
        /// </summary>
        internal static void Step(float dt)
        {
            Ignored.RemoveWhere(p => p.Item1.IsDestroyed || p.Item2.IsDestroyed);
            List<Entry> entries = Gather();
            foreach (Rigidbody body in Engine.ActiveComponents<Rigidbody>())
            {
                body.Simulate(dt);
                if (!body.isKinematic)
                {
                    PushOut(body, entries);
                }
            }
            SendContacts(entries);
        }

        private static List<Entry> Gather()
        {
            return Engine.ActiveComponents<Collider>()
                .Where(c => c.enabled)
                .Select(c => new Entry { Collider = c, Body = c.attachedRigidbody })
                .ToList();
        }

        private static bool TakesPart(Collider c)
        {
            return !c.IsDestroyed && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;
        }

        private static void PushOut(Rigidbody body, List<Entry> entries)
        {
            foreach (Entry own in entries)
            {
                if (!ReferenceEquals(own.Body, body) || own.Collider.isTrigger)
                {
                    continue;
                }
                foreach (Entry other in entries)
                {
                    if (other.Collider.isTrigger || ReferenceEquals(other.Body, body) || Ignores(own.Collider, other.Collider))
                    {
                        continue;
                    }
                    Bounds a = own.Collider.bounds;
                    Bounds b = other.Collider.bounds;
                    int axis = -1;
                    float depth = float.PositiveInfinity;
                    for (int i = 0; i < 3; i++)
                    {
                        float overlap = Math.Min(Get(a.max, i), Get(b.max, i)) - Math.Max(Get(a.min, i), Get(b.min, i));
                        if (overlap <= 0f)
                        {
                            axis = -1;
                            break;
                        }
                        if (overlap < depth)
                        {
                            depth = overlap;
                            axis = i;
                        }
                    }
                    if (axis < 0)
                    {
                        continue;
                    }
                    float sign = Get(a.center, axis) >= Get(b.center, axis) ? 1f : -1f;
                    body.transform.position += Along(axis, sign * depth);
                    float into = Get(body.velocity, axis) * sign;
                    if (into < 0f)
                    {
                        // The speed into the collider stops; friction takes a share of it from the
                        // sliding speed.
                        Vector3 slide = body.velocity - Along(axis, Get(body.velocity, axis));
                        float speed = slide.magnitude;
                        float slowed = Math.Max(0f, speed + Friction * into);
                        body.velocity = speed > 0f ? slide * (slowed / speed) : Vector3.zero;
                    }
                }
            }
        }

        private static void SendContacts(List<Entry> entries)
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(new PairComparer());
            List<(Entry A, Entry B, bool Entered)> events = new List<(Entry, Entry, bool)>();
            for (int i = 0; i < entries.Count; i++)
            {
                Entry a = entries[i];
                for (int j = i + 1; j < entries.Count; j++)
                {
                    Entry b = entries[j];
                    // A pair is skipped only when neither collider has a body or both share one,
                    // so kinematic bodies also get OnCollisionEnter with each other and with
                    // static colliders; Unity sends no collision messages for those pairs, only
                    // trigger ones.
                    if ((a.Body == null && b.Body == null) || (a.Body != null && ReferenceEquals(a.Body, b.Body)))
                    {
                        continue;
                    }
                    if (Ignores(a.Collider, b.Collider) || !Touching(a.Collider.bounds, b.Collider.bounds))
                    {
                        continue;
                    }
                    now.Add((a.Collider, b.Collider));
                    events.Add((a, b, !Contacts.Contains((a.Collider, b.Collider))));
                }
            }
            Contacts = now;
            // Only OnTriggerEnter, OnTriggerStay and OnCollisionEnter are ever sent; Unity also
            // sends OnTriggerExit, OnCollisionStay and OnCollisionExit.
            foreach (var e in events)
            {
                bool trigger = e.A.Collider.isTrigger || e.B.Collider.isTrigger;
                if (trigger && e.Entered)
                {
                    Tell(e.A, e.B, "OnTriggerEnter", e.B.Collider);
                    Tell(e.B, e.A, "OnTriggerEnter", e.A.Collider);
                }
                if (trigger)
                {
                    Tell(e.A, e.B, "OnTriggerStay", e.B.Collider);
                    Tell(e.B, e.A, "OnTriggerStay", e.A.Collider);
                }
                else if (e.Entered)
                {
                    Tell(e.A, e.B, "OnCollisionEnter", new Collision(e.B.Collider, e.B.Body));
                    Tell(e.B, e.A, "OnCollisionEnter", new Collision(e.A.Collider, e.A.Body));
                }
            }
        }

        /// <summary>
        /// Sends a message to the scripts of a collider's object and, when it is another, of its
        /// Rigidbody's object; skipped once a handler has taken either collider out.
        /// </summary>
        private static void Tell(Entry self, Entry other, string message, object argument)
        {
            if (!TakesPart(self.Collider) || !TakesPart(other.Collider))
            {
                return;
            }
            GameObject go = self.Collider.gameObject;
            Engine.SendMessage(go, message, argument);
            if (self.Body != null && self.Body.gameObject != go)
            {
                Engine.SendMessage(self.Body.gameObject, message, argument);
            }
        }

        private static bool Touching(Bounds a, Bounds b)
        {
            for (int i = 0; i < 3; i++)
            {
                if (Get(a.min, i) > Get(b.max, i) + ContactOffset || Get(b.min, i) > Get(a.max, i) + ContactOffset)
                {
                    return false;
                }
            }
            return true;
        }

        private static float Get(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        private static Vector3 Along(int axis, float value)
        {
            return new Vector3(axis == 0 ? value : 0f, axis == 1 ? value : 0f, axis == 2 ? value : 0f);
        }
    }

    public class Rigidbody : Component
    {
        private Vector3 PendingAcceleration;
        private Vector3 PendingVelocityChange;
        private Vector3? MoveTarget;

        public Vector3 velocity { get; set; }
        /// <summary>
        /// Stored only: Simulate never turns the body, whereas Unity rotates a body by its angular
        /// velocity.
        /// </summary>
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        /// <summary>
        /// Takes effect in the next physics step; a kinematic body ignores forces.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    PendingAcceleration += force / mass;
                    break;
                case ForceMode.Acceleration:
                    PendingAcceleration += force;
                    break;
                case ForceMode.Impulse:
                    PendingVelocityChange += force / mass;
                    break;
                default:
                    PendingVelocityChange += force;
                    break;
            }
        }

        public void MovePosition(Vector3 position)
        {
            MoveTarget = position;
        }

        /// <summary>
        /// A kinematic body only goes to its MovePosition target. Any other body gains gravity and
        /// the pending forces, and moves by its velocity from where it is, or from its
        /// MovePosition target, which works like setting the position.
        /// </summary>
        internal void Simulate(float dt)
        {
            Vector3? target = MoveTarget;
            MoveTarget = null;
            if (isKinematic)
            {
                PendingAcceleration = Vector3.zero;
                PendingVelocityChange = Vector3.zero;
                if (target.HasValue)
                {
                    transform.position = target.Value;
                }
                return;
            }
            if (useGravity)
            {
                velocity += Physics.gravity * dt;
            }
            velocity += PendingAcceleration * dt + PendingVelocityChange;
            PendingAcceleration = Vector3.zero;
            PendingVelocityChange = Vector3.zero;
            transform.position = (target ?? transform.position) + velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>
        /// The world box: the local center turned and scaled with the object, the size scaled
        /// only (rotation is ignored for extents).
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 center = transform.position + transform.rotation * Vector3.Scale(LocalCenter, scale);
                return new Bounds(center, WorldSize(scale));
            }
        }

        internal virtual Vector3 LocalCenter
        {
            get { return Vector3.zero; }
        }

        internal virtual Vector3 WorldSize(Vector3 scale)
        {
            return Vector3.zero;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 WorldSize(Vector3 scale)
        {
            Vector3 s = Vector3.Scale(size, scale);
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }
    }

    /// <summary>
    /// Raycasts, overlaps, push-out and contacts all use the box from WorldSize, so this collider
    /// acts as a cube; Unity works with the round shape.
    /// </summary>
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        // The box around the sphere, which scales with the largest axis of the object.
        internal override Vector3 WorldSize(Vector3 scale)
        {
            float largest = Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            return Vector3.one * (2f * radius * largest);
        }
    }

    /// <summary>
    /// The other side of a collision.
    /// </summary>
    public class Collision
    {
        internal Collision(Collider other, Rigidbody body)
        {
            collider = other;
            rigidbody = body;
        }

        public Collider collider { get; }
        public Rigidbody rigidbody { get; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }

        public Vector3 size
        {
            get { return extents * 2f; }
        }

        public Vector3 min
        {
            get { return center - extents; }
        }

        public Vector3 max
        {
            get { return center + extents; }
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    /// <summary>
    /// Gives collider, point and distance only; Unity's RaycastHit also has normal, among other
    /// members.
    /// </summary>
    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider collider { get; }
        public Vector3 point { get; }
        public float distance { get; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }
}
