// Stand-in for UnityEngine.Physics2D, RaycastHit2D, Collision2D and ContactPoint2D: gravity, simple ray and overlap checks against the colliders' shapes in the scene, and the ignore settings as records.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Vector2 centroid { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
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
        public Vector2 relativeVelocity { get; internal set; }
        public float separation { get; internal set; }
        public float normalImpulse { get; internal set; }
        public float tangentImpulse { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Rigidbody2D otherRigidbody { get { return otherCollider != null ? otherCollider.attachedRigidbody : null; } }
        public bool enabled { get { return true; } }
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
        public bool enabled { get { return true; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Rigidbody2D otherRigidbody { get { return otherCollider != null ? otherCollider.attachedRigidbody : null; } }
        public ContactPoint2D[] contacts { get { return (ContactPoint2D[])m_contacts.Clone(); } }
        public int contactCount { get { return m_contacts.Length; } }
        public ContactPoint2D GetContact(int index) { return m_contacts[index]; }
        public int GetContacts(ContactPoint2D[] contacts)
        {
            int n = Math.Min(contacts.Length, m_contacts.Length);
            Array.Copy(m_contacts, contacts, n);
            return n;
        }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static readonly Vector2 s_defaultGravity = new Vector2(0f, -9.81f);
        static readonly HashSet<long> s_ignoredLayers = new HashSet<long>();
        static readonly List<KeyValuePair<Collider2D, Collider2D>> s_ignoredPairs = new List<KeyValuePair<Collider2D, Collider2D>>();

        public static Vector2 gravity { get; set; } = s_defaultGravity;
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;

        // ---- rays ----

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth) { return Raycast(origin, direction, distance, layerMask); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth) { return Raycast(origin, direction, distance, layerMask); }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }
        // hits nearest first; a ray starting inside a shape hits it at its origin
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            if (direction == Vector2.zero) return hits.ToArray();
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Candidates(layerMask))
            {
                float t;
                Vector2 normal;
                if (!Intersect(c, origin, d, out t, out normal) || t > distance) continue;
                Vector2 p = origin + d * t;
                hits.Add(new RaycastHit2D
                {
                    collider = c, point = p, centroid = p, normal = normal, distance = t,
                    fraction = float.IsInfinity(distance) ? 0f : (distance > 0f ? t / distance : 0f)
                });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) { return Linecast(start, end, DefaultRaycastLayers); }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return Raycast(start, end - start, (end - start).magnitude, layerMask); }

        static bool Intersect(Collider2D c, Vector2 o, Vector2 d, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = -d;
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
                normal = (o + d * t - center).normalized;
                return true;
            }
            // the box: slabs in x and y
            Bounds bb = c.bounds;
            float tmin = 0f, tmax = float.PositiveInfinity;
            Vector2 n = Vector2.zero;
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
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tmin) { tmin = t1; n = axis == 0 ? new Vector2(sign, 0f) : new Vector2(0f, sign); }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            normal = n;
            return true;
        }

        // ---- overlaps ----

        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            Collider2D[] all = OverlapPointAll(point, layerMask);
            return all.Length > 0 ? all[0] : null;
        }
        public static Collider2D[] OverlapPointAll(Vector2 point) { return OverlapPointAll(point, DefaultRaycastLayers); }
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
        {
            return Candidates(layerMask).FindAll(c => c.Contains(point)).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, DefaultRaycastLayers); }
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Candidates(layerMask).FindAll(c => c.DistanceTo(point) <= radius).ToArray();
        }

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB) { return OverlapArea(pointA, pointB, DefaultRaycastLayers); }
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            Vector2 min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            Vector2 max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            foreach (Collider2D c in Candidates(layerMask))
            {
                Bounds b = c.bounds;
                if (b.min.x <= max.x && min.x <= b.max.x && b.min.y <= max.y && min.y <= b.max.y) return c;
            }
            return null;
        }

        static List<Collider2D> Candidates(int layerMask)
        {
            return Collider2D.Live().FindAll(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger));
        }

        // ---- ignore settings (kept for whoever sends the contacts) ----

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { IgnoreCollision(collider1, collider2, true); }
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            s_ignoredPairs.RemoveAll(p => p.Key == collider1 && p.Value == collider2 || p.Key == collider2 && p.Value == collider1);
            if (ignore) s_ignoredPairs.Add(new KeyValuePair<Collider2D, Collider2D>(collider1, collider2));
        }
        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            return s_ignoredPairs.Exists(p => p.Key == collider1 && p.Value == collider2 || p.Key == collider2 && p.Value == collider1);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) { s_ignoredLayers.Add(LayerPair(layer1, layer2)); }
            else s_ignoredLayers.Remove(LayerPair(layer1, layer2));
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_ignoredLayers.Contains(LayerPair(layer1, layer2)); }
        static long LayerPair(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }

        internal static void Clear()
        {
            gravity = s_defaultGravity;
            queriesHitTriggers = true;
            queriesStartInColliders = true;
            s_ignoredLayers.Clear();
            s_ignoredPairs.Clear();
        }
    }
}
