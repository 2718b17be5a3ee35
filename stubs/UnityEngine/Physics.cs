// Stand-in for Unity's physics queries: 2D box colliders with circle casts and trigger entry
// (checked by the frame loop), 3D box colliders with ray casts, and a camera that maps world
// and screen points one to one (a plain orthographic view).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStub;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual (Vector2 min, Vector2 max) WorldBox() => (transform.position, transform.position);
        internal static bool Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
        /// <summary>
        /// Rotation moves only the offset; the box stays axis-aligned, unlike Unity, which turns
        /// the box with the transform.
        /// </summary>
        internal override (Vector2 min, Vector2 max) WorldBox()
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = transform.position + transform.rotation * Vector3.Scale(s, offset);
            var half = new Vector2(Math.Abs(s.x * size.x) / 2, Math.Abs(s.y * size.y) / 2);
            return (c - half, c + half);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Vector2 centroid { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>Sweeps a circle along direction; hits come sorted by distance. A circle that
        /// starts inside a box hits it at distance 0 with the normal against the direction.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            if (d.magnitude < 0.5f) return hits.ToArray();
            // Triggers are always skipped here, whereas Unity includes them unless
            // queriesHitTriggers is off.
            foreach (var c in Engine.colliders2D.Where(c => c.isActiveAndEnabled && !c.isTrigger).ToList())
            {
                var (min, max) = c.WorldBox();
                // Growing the box by the radius treats the circle as a square near corners, so it
                // can report hits where Unity's round cast would pass by.
                min -= new Vector2(radius, radius);
                max += new Vector2(radius, radius);
                if (!Slab(new[] { origin.x, origin.y }, new[] { d.x, d.y }, new[] { min.x, min.y }, new[] { max.x, max.y }, out float t, out int axis)) continue;
                if (t > distance) continue;
                Vector2 n = axis < 0 ? -d : axis == 0 ? new Vector2(d.x > 0 ? -1 : 1, 0) : new Vector2(0, d.y > 0 ? -1 : 1);
                Vector2 centre = origin + d * t;
                hits.Add(new RaycastHit2D { collider = c, distance = t, normal = n, centroid = centre, point = centre - n * radius });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>Ray against an axis-aligned box: entry distance and the axis entered through
        /// (-1 when the origin is inside).</summary>
        internal static bool Slab(float[] o, float[] d, float[] min, float[] max, out float t, out int axis)
        {
            float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
            axis = -1;
            t = 0;
            for (int i = 0; i < o.Length; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] <= min[i] || o[i] >= max[i]) return false;
                    continue;
                }
                float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
                if (a > b) (a, b) = (b, a);
                if (a > tin) { tin = a; axis = i; }
                tout = Math.Min(tout, b);
            }
            if (tin > tout || tout < 0) return false;
            if (tin < 0) { axis = -1; return true; }
            t = tin;
            return true;
        }
    }

    public class Collider : Behaviour
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Rotation is ignored in these bounds; Unity's bounds enclose the rotated box.
                return new Bounds(transform.position + Vector3.Scale(s, center), new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => RaycastAll(ray.origin, ray.direction, maxDistance);

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            if (d.magnitude < 0.5f) return hits.ToArray();
            foreach (var c in Engine.colliders3D.Where(c => c.isActiveAndEnabled).ToList())
            {
                var b = c.bounds;
                if (!Physics2D.Slab(new[] { origin.x, origin.y, origin.z }, new[] { d.x, d.y, d.z },
                        new[] { b.min.x, b.min.y, b.min.z }, new[] { b.max.x, b.max.y, b.max.z }, out float t, out int axis) || t > maxDistance) continue;
                var n = Vector3.zero;
                // A ray starting inside a box hits it here at distance 0; Unity's raycasts do not
                // detect colliders they start inside.
                if (axis < 0) n = -d;
                else if (axis == 0) n.x = d.x > 0 ? -1 : 1;
                else if (axis == 1) n.y = d.y > 0 ? -1 : 1;
                else n.z = d.z > 0 ? -1 : 1;
                hits.Add(new RaycastHit { collider = c, distance = t, normal = n, point = origin + d * t });
            }
            return hits.ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x, p.y, p.z - transform.position.z);
        public Vector3 ScreenToWorldPoint(Vector3 s) => new Vector3(s.x, s.y, transform.position.z + s.z);
        public Ray ScreenPointToRay(Vector3 s) => new Ray(new Vector3(s.x, s.y, transform.position.z), Vector3.forward);
    }
}
