// Stand-in for UnityEngine.Physics2D, RaycastHit2D, Collision2D and ContactPoint2D: gravity, simple ray and overlap checks against the colliders' shapes in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
    }

    public struct ContactPoint2D
    {
        public ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider = null, Collider2D otherCollider = null) : this()
        {
            this.point = point;
            this.normal = normal;
            this.collider = collider;
            this.otherCollider = otherCollider;
        }

        public Vector2 point { get; private set; }
        public Vector2 normal { get; private set; }
        public Collider2D collider { get; private set; }
        public Collider2D otherCollider { get; private set; }
    }

    // What OnCollisionEnter2D/Stay2D/Exit2D get: "collider" is the other object's collider, "otherCollider" the receiver's.
    public class Collision2D
    {
        readonly ContactPoint2D[] m_contacts;

        // with no contacts given, one contact at the point of the collider nearest the receiver
        public Collision2D(Collider2D collider, Collider2D otherCollider = null, ContactPoint2D[] contacts = null, Vector2 relativeVelocity = default(Vector2))
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            this.relativeVelocity = relativeVelocity;
            if (contacts == null)
            {
                Bounds b = collider.bounds;
                Vector3 from = otherCollider != null ? otherCollider.bounds.center : b.center;
                Vector2 p = new Vector2(Mathf.Clamp(from.x, b.min.x, b.max.x), Mathf.Clamp(from.y, b.min.y, b.max.y));
                Vector2 n = new Vector2(from.x, from.y) - new Vector2(b.center.x, b.center.y);
                contacts = new[] { new ContactPoint2D(p, n == Vector2.zero ? Vector2.up : n.normalized, collider, otherCollider) };
            }
            m_contacts = contacts;
        }

        public Collider2D collider { get; private set; }
        public Collider2D otherCollider { get; private set; }
        public Vector2 relativeVelocity { get; private set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public ContactPoint2D[] contacts { get { return (ContactPoint2D[])m_contacts.Clone(); } }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        static readonly Vector2 s_defaultGravity = new Vector2(0f, -9.81f);

        public static Vector2 gravity { get; set; } = s_defaultGravity;
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }
        // hits nearest first; a ray starting inside a shape hits it at its origin
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            if (direction == Vector2.zero) return hits.ToArray();
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Candidates(layerMask))
            {
                float t;
                if (!Intersect(c, origin, d, out t) || t > distance) continue;
                hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, distance = t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Intersect(Collider2D c, Vector2 o, Vector2 d, out float t)
        {
            t = 0f;
            if (c.Contains(o)) return queriesStartInColliders;
            CircleCollider2D circle = c as CircleCollider2D;
            if (circle != null)
            {
                Bounds cb = c.bounds;
                Vector2 center = new Vector2(cb.center.x, cb.center.y);
                float r = cb.extents.x;
                Vector2 m = o - center;
                float b = Vector2.Dot(m, d), cc = Vector2.Dot(m, m) - r * r;
                float disc = b * b - cc;
                if (b > 0f || disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                return true;
            }
            // the box: slabs in x and y
            Bounds bb = c.bounds;
            float tmin = 0f, tmax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? bb.min.x : bb.min.y, hi = axis == 0 ? bb.max.x : bb.max.y;
                if (Math.Abs(da) < 1e-8f)
                {
                    if (oa < lo || oa > hi) return false;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Candidates(layerMask).FindAll(c => c.DistanceTo(point) <= radius).ToArray();
        }

        static List<Collider2D> Candidates(int layerMask)
        {
            return Collider2D.Live().FindAll(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger));
        }

        // contacts are sent by the host: there is nothing here to ignore
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore) { }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }

        internal static void Clear()
        {
            gravity = s_defaultGravity;
            queriesHitTriggers = true;
            queriesStartInColliders = true;
        }
    }
}
