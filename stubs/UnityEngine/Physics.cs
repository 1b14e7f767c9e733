// Stand-in for the Unity engine: Physics, the scene queries (Raycast, CheckBox, BoxCastAll) and the
// physics step, with Ray, RaycastHit, Collision and ForceMode. Every collider is an oriented box.
// Each fixed step moves the free rigidbodies, pushes them out of static colliders and sends
// OnCollisionEnter/OnTriggerEnter for the pairs that began to overlap in that step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        private static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        private static readonly List<Collider> colliders = new List<Collider>();
        private static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());
        private static bool hooked;

        internal static void Track(Collider c) { Hook(); colliders.Add(c); }
        internal static void Track(Rigidbody b) { Hook(); bodies.Add(b); }

        private static void Hook()
        {
            if (hooked) return;
            hooked = true;
            PlayerLoop.fixedStepped += Step;
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask) =>
            Raycast(ray, out RaycastHit _, maxDistance, layerMask);

        /// <summary>The nearest collider the ray enters within maxDistance (none it starts inside, as in Unity).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            if (ray.direction == Vector3.zero) return false;
            var point = new Box(ray.origin, Vector3.zero, Quaternion.identity);
            Bounds path = Path(point, ray.direction, maxDistance);
            bool found = false;
            foreach (Collider c in Live(layerMask))
            {
                Box box = c.WorldBox();
                if (!Near(path, box.Bounds) || !Box.Meet(point, box, ray.direction, maxDistance, out float t, out Vector3 n) || t < 0f) continue;
                if (found && t >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, normal = n, distance = t, collider = c };
            }
            return found;
        }

        /// <summary>Whether the box (half extents, rotation) overlaps any collider on the layers.</summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layermask)
        {
            var box = new Box(center, halfExtents, orientation);
            foreach (Collider c in Live(layermask))
                if (Box.Meet(box, c.WorldBox(), Vector3.zero, 0f, out float _, out Vector3 _)) return true;
            return false;
        }

        /// <summary>
        /// The colliders a box meets when moved along direction for up to maxDistance; those it
        /// overlaps at the start come at distance 0. A zero direction casts nothing (Unity returns
        /// an empty array).
        /// </summary>
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layermask)
        {
            var hits = new List<RaycastHit>();
            if (direction == Vector3.zero) return hits.ToArray();
            var box = new Box(center, halfExtents, orientation);
            Vector3 dir = direction.normalized;
            foreach (Collider c in Live(layermask))
            {
                if (!Box.Meet(box, c.WorldBox(), dir, maxDistance, out float t, out Vector3 n)) continue;
                float distance = Mathf.Max(t, 0f);
                hits.Add(new RaycastHit { point = center + dir * distance, normal = n, distance = distance, collider = c });
            }
            return hits.ToArray();
        }

        private static List<Collider> Live(int layerMask)
        {
            var list = new List<Collider>();
            foreach (Collider c in colliders)
                if (!c.destroyed && c.gameObject != null && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Live) list.Add(c);
            return list;
        }

        // ---- the fixed step ---------------------------------------------------------------

        private static void Step()
        {
            bodies.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            foreach (Rigidbody b in bodies.ToArray()) b.Move(PlayerLoop.FixedDeltaTime, gravity);

            List<Collider> live = Live(~0);
            int n = live.Count;
            var boxes = new Box[n];
            var owners = new Rigidbody[n];
            var aabbs = new Bounds[n];
            for (int i = 0; i < n; i++)
            {
                boxes[i] = live[i].WorldBox();
                owners[i] = live[i].attachedRigidbody;
                aabbs[i] = boxes[i].Bounds;
            }

            var now = new HashSet<(Collider, Collider)>(new PairComparer());
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Rigidbody a = owners[i], b = owners[j];
                    if ((a is null && b is null) || ReferenceEquals(a, b) || !Near(aabbs[i], aabbs[j])) continue;
                    if (!Box.Meet(boxes[i], boxes[j], Vector3.zero, 0f, out float depth, out Vector3 normal)) continue;
                    var pair = (live[i], live[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair)) entered.Add(pair);
                    if (live[i].isTrigger || live[j].isTrigger) continue;
                    // depth is minus the overlap; normal points from collider j towards collider i.
                    if (b is null) a.PushOut(normal * -depth);
                    else if (a is null) b.PushOut(normal * depth);
                }
            }
            touching = now;

            foreach ((Collider a, Collider b) in entered)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Send(a, trigger ? b : new Collision(b), trigger);
                Send(b, trigger ? a : new Collision(a), trigger);
            }
        }

        /// <summary>The bounds of a box swept along dir for distance.</summary>
        private static Bounds Path(in Box box, Vector3 dir, float distance)
        {
            Bounds b = box.Bounds;
            b.Encapsulate(new Bounds(b.center + dir * Mathf.Min(distance, 1e6f), b.size));
            return b;
        }

        private static bool Near(Bounds a, Bounds b) =>
            !Apart(a.center.x, b.center.x, a.size.x + b.size.x) && !Apart(a.center.y, b.center.y, a.size.y + b.size.y) && !Apart(a.center.z, b.center.z, a.size.z + b.size.z);

        private static bool Apart(float a, float b, float size) => (a > b ? a - b : b - a) * 2f > size;

        /// <summary>Sends the message to the scripts of the collider's object and of its rigidbody's object.</summary>
        private static void Send(Collider to, object arg, bool trigger)
        {
            string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            GameObject own = to.gameObject;
            own.SendMessage(message, arg);
            GameObject body = to.attachedRigidbody?.gameObject;
            if (body != null && body != own) body.SendMessage(message, arg);
        }

        private sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) =>
                ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);

            public int GetHashCode((Collider, Collider) p) =>
                HashCode.Combine(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1), System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2));
        }
    }

    /// <summary>An oriented box in world space: centre, half extents and its three unit axes.</summary>
    internal struct Box
    {
        public Vector3 center, half, x, y, z;

        public Box(Vector3 center, Vector3 half, Quaternion rotation)
        {
            this.center = center;
            this.half = half;
            x = rotation * Vector3.right;
            y = rotation * Vector3.up;
            z = rotation * Vector3.forward;
        }

        /// <summary>
        /// A local box (centre, size) of an object in world space: its edges go through the scales
        /// and rotations of the object and its parents (a rotated child of an unevenly scaled
        /// parent is sheared; its axis-aligned bounds stay exact).
        /// </summary>
        public static Box Of(Transform t, Vector3 center, Vector3 size)
        {
            // The centre, then the three edges, carried up the hierarchy in plain floats (this runs
            // for every collider in every query).
            Span<float> m = stackalloc float[] { center.x, center.y, center.z, size.x, 0f, 0f, 0f, size.y, 0f, 0f, 0f, size.z };
            for (Transform u = t; u != null; u = u.parent)
            {
                Quaternion q = u.localRotation;
                Vector3 s = u.localScale, o = u.localPosition;
                float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
                float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2, wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
                for (int k = 0; k < 12; k += 3)
                {
                    float a = m[k] * s.x, b = m[k + 1] * s.y, c = m[k + 2] * s.z;
                    m[k] = (1f - yy - zz) * a + (xy - wz) * b + (xz + wy) * c + (k == 0 ? o.x : 0f);
                    m[k + 1] = (xy + wz) * a + (1f - xx - zz) * b + (yz - wx) * c + (k == 0 ? o.y : 0f);
                    m[k + 2] = (xz - wy) * a + (yz + wx) * b + (1f - xx - yy) * c + (k == 0 ? o.z : 0f);
                }
            }
            var box = new Box { center = new Vector3(m[0], m[1], m[2]) };
            Quaternion r = Quaternion.identity;
            bool flat = false;
            for (int k = 0; k < 3; k++)
            {
                var e = new Vector3(m[3 + 3 * k], m[4 + 3 * k], m[5 + 3 * k]);
                float len = e.magnitude;
                if (len < 1e-5f && !flat) { flat = true; r = t.rotation; }
                Vector3 axis = len < 1e-5f ? r * (k == 0 ? Vector3.right : k == 1 ? Vector3.up : Vector3.forward) : e / len;
                if (k == 0) { box.x = axis; box.half.x = len * 0.5f; }
                else if (k == 1) { box.y = axis; box.half.y = len * 0.5f; }
                else { box.z = axis; box.half.z = len * 0.5f; }
            }
            return box;
        }

        private Vector3 Axis(int i) => i == 0 ? x : i == 1 ? y : z;

        /// <summary>Half the box's extent along a unit direction.</summary>
        private float Radius(Vector3 l) =>
            Mathf.Abs(Vector3.Dot(x, l)) * half.x + Mathf.Abs(Vector3.Dot(y, l)) * half.y + Mathf.Abs(Vector3.Dot(z, l)) * half.z;

        /// <summary>The world axis-aligned bounds of the box.</summary>
        public Bounds Bounds => new Bounds(center, new Vector3(
            2f * (Abs(x.x) * half.x + Abs(y.x) * half.y + Abs(z.x) * half.z),
            2f * (Abs(x.y) * half.x + Abs(y.y) * half.y + Abs(z.y) * half.z),
            2f * (Abs(x.z) * half.x + Abs(y.z) * half.y + Abs(z.z) * half.z)));

        private static float Abs(float f) => f < 0f ? -f : f;

        /// <summary>
        /// Separating-axis test of box a moved by dir·t (0 ≤ t ≤ maxT) against box b. When they meet,
        /// enter is the first t of contact and normal the face normal of b there; when they overlap
        /// already, enter is minus the smallest depth and normal the way out of b along it.
        /// </summary>
        public static bool Meet(in Box a, in Box b, Vector3 dir, float maxT, out float enter, out Vector3 normal)
        {
            enter = float.NegativeInfinity;
            normal = Vector3.zero;
            float exit = float.PositiveInfinity;
            for (int i = 0; i < 15; i++)
            {
                Vector3 l = i < 3 ? b.Axis(i) : i < 6 ? a.Axis(i - 3) : Vector3.Cross(a.Axis((i - 6) / 3), b.Axis((i - 6) % 3));
                float len = l.magnitude;
                if (len < 1e-4f) continue;
                l /= len;
                float r = a.Radius(l) + b.Radius(l), c = Vector3.Dot(b.center - a.center, l), v = Vector3.Dot(dir, l);
                float lo, hi;
                if (Mathf.Abs(v) < 1e-6f)
                {
                    if (Mathf.Abs(c) > r) return false;
                    lo = Mathf.Abs(c) - r;
                    hi = float.PositiveInfinity;
                    v = c;
                }
                else
                {
                    lo = Mathf.Min((c - r) / v, (c + r) / v);
                    hi = Mathf.Max((c - r) / v, (c + r) / v);
                }
                if (lo > enter)
                {
                    enter = lo;
                    normal = v > 0f ? -l : l;
                }
                exit = Mathf.Min(exit, hi);
            }
            return enter <= exit && enter <= maxT && exit >= 0f;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        /// <summary>The Rigidbody's transform when the collider has one, else the collider's, as in Unity.</summary>
        public Transform transform => collider == null ? null : collider.attachedRigidbody?.transform ?? collider.transform;
    }

    public class Collision
    {
        private readonly Collider other;
        private readonly Rigidbody body;

        internal Collision(Collider other) { this.other = other; body = other.attachedRigidbody; }

        /// <summary>The other's Rigidbody object when it has one, else its collider's, as in Unity.</summary>
        public GameObject gameObject => body != null ? body.gameObject : other.gameObject;
    }

    public enum ForceMode
    {
        Impulse = 1
    }
}
