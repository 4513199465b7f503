// Stand-in for UnityEngine.Physics2D, RaycastHit2D, Collision2D and ContactPoint2D: gravity, simple ray and overlap checks against the colliders' shapes in the scene, and the pairs the contact pass (Contacts.cs) ignores.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds only collider, point and distance. Unity's RaycastHit2D also gives normal, fraction,
    /// rigidbody and transform, and it converts to bool so that a hit can be tested with if (hit).
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
    }

    public struct ContactPoint2D
    {
        internal ContactPoint2D(Vector2 point, Vector2 normal) : this()
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector2 point { get; private set; }
        public Vector2 normal { get; private set; }
    }

    // What OnCollisionEnter2D/Stay2D/Exit2D get: the other side's collider and body; gameObject and
    // transform are the other body's, or its collider's where it has none, as in the engine.
    public class Collision2D
    {
        readonly ContactPoint2D[] m_contacts;

        internal Collision2D(Collider2D collider, Rigidbody2D rigidbody, ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.rigidbody = rigidbody;
            m_contacts = contacts;
        }

        public Collider2D collider { get; private set; }
        public Rigidbody2D rigidbody { get; private set; }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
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

        /// <summary>
        /// Only a circle is tested as a circle. Any other collider is tested as its axis-aligned
        /// bounds, so a rotated box or a polygon is hit where its bounding box is, unlike Unity,
        /// which tests the collider's real shape.
        /// </summary>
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

        // pairs and layer pairs that the contact pass leaves out
        static readonly HashSet<(Collider2D, Collider2D)> s_ignored = new HashSet<(Collider2D, Collider2D)>();
        static readonly int[] s_layerIgnores = new int[32];

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            if (ignore) { s_ignored.Add((collider1, collider2)); s_ignored.Add((collider2, collider1)); }
            else { s_ignored.Remove((collider1, collider2)); s_ignored.Remove((collider2, collider1)); }
        }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) { s_layerIgnores[layer1] |= 1 << layer2; s_layerIgnores[layer2] |= 1 << layer1; }
            else { s_layerIgnores[layer1] &= ~(1 << layer2); s_layerIgnores[layer2] &= ~(1 << layer1); }
        }

        internal static bool Ignores(Collider2D a, Collider2D b)
        {
            return s_ignored.Contains((a, b)) || (s_layerIgnores[a.gameObject.layer] & (1 << b.gameObject.layer)) != 0;
        }

        internal static void Clear()
        {
            s_ignored.Clear();
            Array.Clear(s_layerIgnores, 0, 32);
            gravity = s_defaultGravity;
            queriesHitTriggers = true;
            queriesStartInColliders = true;
        }
    }
}
