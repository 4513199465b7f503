// Stand-in for UnityEngine.Collider2D and its kinds (BoxCollider2D, CircleCollider2D, EdgeCollider2D, PolygonCollider2D): shapes with world bounds for the simple queries of Physics2D and the contact pass (Contacts.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        static readonly List<Collider2D> s_colliders = new List<Collider2D>();

        public Collider2D() { s_colliders.Add(this); }

        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        // the shape's box in the world
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); }
        }

        /// <summary>
        /// Tests the world axis-aligned box, or the radius for a circle, so a rotated box or a
        /// polygon takes in points its shape does not, unlike the engine's own shape tests.
        /// </summary>
        internal virtual bool Contains(Vector2 p)
        {
            Bounds b = bounds;
            return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
        }

        internal virtual float DistanceTo(Vector2 p)
        {
            Bounds b = bounds;
            float dx = Math.Max(Math.Max(b.min.x - p.x, 0f), p.x - b.max.x);
            float dy = Math.Max(Math.Max(b.min.y - p.y, 0f), p.y - b.max.y);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        internal static List<Collider2D> Live()
        {
            s_colliders.RemoveAll(c => c.m_destroyed);
            var list = new List<Collider2D>();
            foreach (Collider2D c in s_colliders)
                if (c.enabled && c.m_gameObject != null && c.m_gameObject.IsLive) list.Add(c);
            return list;
        }

        // the box around local points, carried to the world by the transform
        internal Bounds WorldBounds(IEnumerable<Vector2> localPoints)
        {
            bool first = true;
            Vector3 min = Vector3.zero, max = Vector3.zero;
            foreach (Vector2 lp in localPoints)
            {
                Vector3 w = transform.TransformPoint(lp + offset);
                if (first) { min = max = w; first = false; }
                else { min = Vector3.Min(min, w); max = Vector3.Max(max, w); }
            }
            if (first) return new Bounds(transform.TransformPoint(offset), Vector3.zero);
            min.z = max.z = transform.position.z;
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public float edgeRadius { get; set; }

        public override Bounds bounds
        {
            get
            {
                float hx = size.x / 2f + edgeRadius, hy = size.y / 2f + edgeRadius;
                return WorldBounds(new[] { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) });
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }
        Vector2 WorldCenter { get { Vector3 c = transform.TransformPoint(offset); return new Vector2(c.x, c.y); } }

        public override Bounds bounds
        {
            get
            {
                float r = WorldRadius;
                Vector3 c = transform.TransformPoint(offset);
                return new Bounds(c, new Vector3(2f * r, 2f * r, 0f));
            }
        }

        internal override bool Contains(Vector2 p) { return (p - WorldCenter).magnitude <= WorldRadius; }
        internal override float DistanceTo(Vector2 p) { return Math.Max(0f, (p - WorldCenter).magnitude - WorldRadius); }
    }

    public class EdgeCollider2D : Collider2D
    {
        Vector2[] m_points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        public Vector2[] points
        {
            get { return (Vector2[])m_points.Clone(); }
            set { m_points = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
        }
        public int pointCount { get { return m_points.Length; } }

        public override Bounds bounds { get { return WorldBounds(m_points); } }
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> m_paths = new List<Vector2[]>
        {
            new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }
        };

        public override Bounds bounds
        {
            get
            {
                var all = new List<Vector2>();
                foreach (Vector2[] p in m_paths) all.AddRange(p);
                return WorldBounds(all);
            }
        }
    }

    // 3D colliders: only what the UI's tube objects use
    public class Collider : Component
    {
        /// <summary>
        /// Only a flag here: turning it off changes nothing else, unlike Unity, where a disabled
        /// collider stops taking part in physics.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }
}
