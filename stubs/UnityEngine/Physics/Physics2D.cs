// Stand-in for the engine's 2D physics (UnityEngine.Physics2D and colliders): plain box colliders and queries, no solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        // A collider other than a box counts as a unit box.
        internal virtual Vector2 BoxSize => Vector2.one;

        /// <summary>
        /// Looks only on this object; Unity also finds a Rigidbody2D on a parent.
        /// </summary>
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();

        public Bounds bounds
        {
            get
            {
                // Rotation is ignored, so the box stays axis-aligned at the scaled size; Unity's
                // bounds enclose the rotated shape.
                Vector3 s = transform.lossyScale, p = transform.position;
                Vector2 size = Vector2.Scale(BoxSize, new Vector2(Math.Abs(s.x), Math.Abs(s.y)));
                return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z), size);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 BoxSize => size;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;

        // No integration: a force changes the velocity as one fixed step (0.02 s) would.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force * (mode == ForceMode2D.Force ? 0.02f : 1f) / mass;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            // Divides by mass; Unity divides by the body's rotational inertia.
            angularVelocity += torque * (mode == ForceMode2D.Force ? 0.02f : 1f) / mass;
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Vector2 normal;
        public Vector2 centroid;
        public float distance;
        public float fraction;

        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, Vector2.zero, direction, distance, layerMask);
        }

        // The cast box is not rotated (angle is ignored).
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, size, direction, distance, layerMask);
        }

        // Sweeps a box of the given size (zero for a ray) from origin: slab test against each collider
        // box grown by half the cast size. A zero direction tests the overlap at the origin.
        private static RaycastHit2D[] Cast(Vector2 origin, Vector2 size, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            Vector2 half = new Vector2(Math.Abs(size.x), Math.Abs(size.y)) * 0.5f;
            float reach = dir == Vector2.zero ? 0f : distance;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds b = c.bounds;
                Vector2 min = b.min, max = b.max;
                float t0 = 0f, t1 = reach;
                int axis = -1;
                bool miss = false;
                for (int a = 0; a < 2 && !miss; a++)
                {
                    float lo = min[a] - half[a], hi = max[a] + half[a];
                    if (Math.Abs(dir[a]) < 1e-7f)
                    {
                        miss = origin[a] < lo || origin[a] > hi;
                        continue;
                    }
                    float ta = (lo - origin[a]) / dir[a], tb = (hi - origin[a]) / dir[a];
                    if (ta > tb)
                    {
                        (ta, tb) = (tb, ta);
                    }
                    if (ta > t0)
                    {
                        t0 = ta;
                        axis = a;
                    }
                    t1 = Math.Min(t1, tb);
                    miss = t0 > t1;
                }
                if (miss)
                {
                    continue;
                }
                Vector2 centroid = origin + dir * t0;
                var hit = new RaycastHit2D
                {
                    collider = c,
                    centroid = centroid,
                    point = new Vector2(Mathf.Clamp(centroid.x, min.x, max.x), Mathf.Clamp(centroid.y, min.y, max.y)),
                    distance = t0,
                    fraction = reach > 0f && !float.IsInfinity(reach) ? t0 / reach : 0f,
                    normal = -dir
                };
                if (axis >= 0)
                {
                    Vector2 n = Vector2.zero;
                    n[axis] = -Math.Sign(dir[axis]);
                    hit.normal = n;
                }
                hits.Add(hit);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
