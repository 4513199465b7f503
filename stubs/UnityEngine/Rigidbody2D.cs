// Stand-in for UnityEngine.Rigidbody2D and its enums (ForceMode2D, RigidbodyConstraints2D, RigidbodyInterpolation2D, RigidbodyType2D...): a body moved in each fixed step by its velocity, gravity, forces and drag; the contact pass (Contacts.cs) pushes it out of solid colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1 }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4
    }

    public sealed class Rigidbody2D : Component
    {
        static readonly List<Rigidbody2D> s_bodies = new List<Rigidbody2D>();

        Vector2 m_velocity;
        float m_angularVelocity;
        [NonSerialized] Vector2 m_force;
        [NonSerialized] float m_torque;
        [NonSerialized] float? m_moveRotation;
        [NonSerialized] bool m_sleeping;

        public Rigidbody2D() { s_bodies.Add(this); }

        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }
        public bool simulated { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1f;
        public RigidbodyConstraints2D constraints { get; set; }
        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }
        public bool fixedAngle { get { return freezeRotation; } set { freezeRotation = value; } }
        /// <summary>
        /// Interpolation is stored but never used here; Unity smooths the transform between physics
        /// steps when it is set.
        /// </summary>
        public RigidbodyInterpolation2D interpolation { get; set; }
        public Vector2 centerOfMass { get; set; }
        /// <summary>
        /// Adds centerOfMass without turning it by the body's rotation; Unity treats centerOfMass
        /// as local and rotates it into world space.
        /// </summary>
        public Vector2 worldCenterOfMass { get { return position + centerOfMass; } }
        /// <summary>
        /// Inertia here simply equals mass; in Unity it is computed from the mass and the shapes of
        /// the attached colliders.
        /// </summary>
        public float inertia { get { return mass; } }

        public Vector2 velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; m_sleeping = false; }
        }
        public float angularVelocity
        {
            get { return m_angularVelocity; }
            set { m_angularVelocity = value; m_sleeping = false; }
        }

        public Vector2 position
        {
            get { Vector3 p = transform.position; return new Vector2(p.x, p.y); }
            set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
        }
        public float rotation
        {
            // Read back through eulerAngles, so this wraps to 0..360 here, whereas Unity's
            // rotation keeps accumulating past a full turn.
            get { return transform.eulerAngles.z; }
            set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) m_velocity += force / mass;
            else m_force += force;
            m_sleeping = false;
        }
        public void AddRelativeForce(Vector2 relativeForce) { AddRelativeForce(relativeForce, ForceMode2D.Force); }
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode)
        {
            Vector3 f = transform.rotation * new Vector3(relativeForce.x, relativeForce.y, 0f);
            AddForce(new Vector2(f.x, f.y), mode);
        }
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
        {
            AddForce(force, mode);
            Vector2 arm = position - worldCenterOfMass;
            AddTorque(arm.x * force.y - arm.y * force.x, mode);
        }
        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }
        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) m_angularVelocity += torque / inertia * Mathf.Rad2Deg;
            else m_torque += torque;
            m_sleeping = false;
        }
        public void MoveRotation(float angle) { m_moveRotation = angle; m_sleeping = false; }

        public void Sleep() { m_sleeping = true; m_velocity = Vector2.zero; m_angularVelocity = 0f; }
        public void WakeUp() { m_sleeping = false; }

        // one fixed step for every live body, after FixedUpdate
        internal static void Simulate(float dt)
        {
            s_bodies.RemoveAll(b => b.m_destroyed);
            foreach (Rigidbody2D b in s_bodies.ToArray())
                if (b.simulated && b.m_gameObject != null && b.m_gameObject.IsLive) b.Step(dt);
        }

        void Step(float dt)
        {
            if (m_moveRotation.HasValue) { rotation = m_moveRotation.Value; m_moveRotation = null; }
            if (bodyType == RigidbodyType2D.Static || m_sleeping) { m_force = Vector2.zero; m_torque = 0f; return; }

            if (bodyType == RigidbodyType2D.Dynamic)
            {
                m_velocity += (Physics2D.gravity * gravityScale + m_force / mass) * dt;
                m_velocity *= 1f / (1f + drag * dt);
                m_angularVelocity += m_torque / inertia * Mathf.Rad2Deg * dt;
                m_angularVelocity *= 1f / (1f + angularDrag * dt);
            }
            m_force = Vector2.zero;
            m_torque = 0f;

            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) m_velocity.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) m_velocity.y = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) m_angularVelocity = 0f;

            if (m_velocity != Vector2.zero) position = position + m_velocity * dt;
            if (m_angularVelocity != 0f) rotation = rotation + m_angularVelocity * dt;
        }
    }

    /// <summary>
    /// Carries no friction or bounciness here, unlike Unity's PhysicsMaterial2D.
    /// </summary>
    public sealed class PhysicsMaterial2D : Object
    {
        public PhysicsMaterial2D() { }
    }
}
