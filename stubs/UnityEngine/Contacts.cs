// Stand-in for the contact pass of the engine's 2D physics: after the bodies move in each fixed step,
// colliders that overlap by their world bounds (a circle by its radius) get OnTriggerEnter2D/Stay2D/Exit2D
// when either is a trigger, else OnCollisionEnter2D/Stay2D/Exit2D, and a dynamic body is pushed out of
// the solid collider the way it came in (else the shorter way) and loses its velocity into it. No
// friction or bounce; an Exit comes in the step after a collider is disabled, deactivated or destroyed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    static class Contacts
    {
        const float ContactOffset = 0.01f;    // shapes this near touch, as the engine's default

        class Touch
        {
            public Collider2D a, b;
            public Rigidbody2D ra, rb;
            public bool trigger;
            public Vector2 point, normal;      // the normal points from b to a
        }

        static Dictionary<(Collider2D, Collider2D), Touch> s_touching = new Dictionary<(Collider2D, Collider2D), Touch>();

        internal static void Clear() { s_touching.Clear(); }

        internal static void Step(float dt)
        {
            List<Collider2D> live = Collider2D.Live();
            int n = live.Count;
            var bodies = new Rigidbody2D[n];
            var bounds = new Bounds[n];
            for (int i = 0; i < n; i++)
            {
                bodies[i] = live[i].GetComponentInParent<Rigidbody2D>();
                bounds[i] = live[i].bounds;
            }

            // a pair needs a moving body on one side: i is that side, j any other once
            var now = new Dictionary<(Collider2D, Collider2D), Touch>();
            for (int i = 0; i < n; i++)
            {
                if (!Moves(bodies[i])) continue;
                for (int j = 0; j < n; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (j == i || (j < i && Moves(bodies[j])) || !Overlap(a, b, bounds[i], bounds[j])) continue;
                    if ((object)bodies[i] == bodies[j] || (bodies[j] != null && !bodies[j].simulated) || Physics2D.Ignores(a, b)) continue;
                    var t = new Touch { a = a, b = b, ra = bodies[i], rb = bodies[j], trigger = a.isTrigger || b.isTrigger };
                    if (!t.trigger && !Dynamic(t.ra) && !Dynamic(t.rb)) continue;
                    if (!t.trigger && Solve(t, bounds[i], bounds[j], dt))
                        for (int k = 0; k < n; k++)
                            if (bodies[k] != null && (bodies[k] == t.ra || bodies[k] == t.rb)) bounds[k] = live[k].bounds;
                    now[a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a)] = t;
                }
            }

            Dictionary<(Collider2D, Collider2D), Touch> before = s_touching;
            s_touching = now;
            Touch was;
            foreach (var p in before)
                if (!now.TryGetValue(p.Key, out was) || was.trigger != p.Value.trigger) Send(p.Value, "Exit");
            foreach (var p in now)
                Send(p.Value, before.TryGetValue(p.Key, out was) && was.trigger == p.Value.trigger ? "Stay" : "Enter");
        }

        static bool Moves(Rigidbody2D body) { return body != null && body.simulated && body.bodyType != RigidbodyType2D.Static; }
        static bool Dynamic(Rigidbody2D body) { return body != null && body.bodyType == RigidbodyType2D.Dynamic; }
        static Vector2 Velocity(Rigidbody2D body) { return body != null ? body.velocity : Vector2.zero; }

        static bool Overlap(Collider2D a, Collider2D b, Bounds ba, Bounds bb)
        {
            Vector3 apart = ba.center - bb.center, reach = ba.extents + bb.extents;
            if (Math.Abs(apart.x) > reach.x + ContactOffset || Math.Abs(apart.y) > reach.y + ContactOffset) return false;
            if (a is CircleCollider2D && b.DistanceTo(ba.center) > ba.extents.x + ContactOffset) return false;
            if (b is CircleCollider2D && a.DistanceTo(bb.center) > bb.extents.x + ContactOffset) return false;
            return true;
        }

        // Finds the contact's normal and point; where the shapes overlap, pushes the dynamic side(s) out
        // along the axis the move of this step came in by (y first), else the shorter one. True when moved.
        static bool Solve(Touch t, Bounds ba, Bounds bb, float dt)
        {
            Vector2 d = (Velocity(t.ra) - Velocity(t.rb)) * dt;
            float ox = Math.Min(ba.max.x, bb.max.x) - Math.Max(ba.min.x, bb.min.x);
            float oy = Math.Min(ba.max.y, bb.max.y) - Math.Max(ba.min.y, bb.min.y);
            bool inX = Math.Min(ba.max.x - d.x, bb.max.x) - Math.Max(ba.min.x - d.x, bb.min.x) <= 1e-4f;
            bool inY = Math.Min(ba.max.y - d.y, bb.max.y) - Math.Max(ba.min.y - d.y, bb.min.y) <= 1e-4f;
            bool alongY = inY || (!inX && oy <= ox);
            float move = alongY ? d.y : d.x, apart = alongY ? ba.center.y - bb.center.y : ba.center.x - bb.center.x;
            float side = (alongY ? inY : inX) && move != 0f ? -Math.Sign(move) : (apart >= 0f ? 1f : -1f);
            t.normal = alongY ? new Vector2(0f, side) : new Vector2(side, 0f);
            float cx = (Math.Max(ba.min.x, bb.min.x) + Math.Min(ba.max.x, bb.max.x)) / 2f;
            float cy = (Math.Max(ba.min.y, bb.min.y) + Math.Min(ba.max.y, bb.max.y)) / 2f;
            if (alongY) cy = side > 0f ? bb.max.y : bb.min.y;
            else cx = side > 0f ? bb.max.x : bb.min.x;
            t.point = new Vector2(cx, cy);
            if (ox <= 0f || oy <= 0f) return false;

            Vector2 push = t.normal * (alongY ? oy : ox);
            bool da = Dynamic(t.ra), db = Dynamic(t.rb);
            if (da && db) push *= 0.5f;
            if (da) PushOut(t.ra, push, t.normal);
            if (db) PushOut(t.rb, -push, -t.normal);
            return true;
        }

        static void PushOut(Rigidbody2D body, Vector2 by, Vector2 normal)
        {
            body.position = body.position + by;
            float into = Vector2.Dot(body.velocity, normal);
            if (into < 0f) body.velocity = body.velocity - normal * into;
        }

        // each side hears of the other: on its collider's object, and on its body's object when that is another
        static void Send(Touch t, string phase)
        {
            string message = (t.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Tell(t.a, t.ra, message, t.trigger ? (object)t.b : Hit(t.b, t.rb, t.point, t.normal, phase));
            Tell(t.b, t.rb, message, t.trigger ? (object)t.a : Hit(t.a, t.ra, t.point, -t.normal, phase));
        }

        static Collision2D Hit(Collider2D other, Rigidbody2D body, Vector2 point, Vector2 normal, string phase)
        {
            var contacts = phase == "Exit" ? new ContactPoint2D[0] : new[] { new ContactPoint2D(point, normal) };
            return new Collision2D(other, body, contacts);
        }

        static void Tell(Collider2D c, Rigidbody2D body, string message, object arg)
        {
            GameObject go = c.m_gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.m_gameObject != go) body.m_gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
