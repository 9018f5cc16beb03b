// Stand-in for Unity's Rigidbody, ConstantForce and SpringJoint (UnityEngine): bodies that the plain physics step moves by
// gravity, forces, torques and drag; a constant force pushes its body every step; a spring joint pulls its two
// bodies together past maxDistance.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> all = new List<Rigidbody>();
        Vector3 linear, angular;
        float massValue = 1f, dragValue, angularDragValue = 0.05f;
        bool gravity = true, kinematic, freeze;
        Vector3 com;
        bool comSet;
        [NonSerialized] internal Vector3 force, torque, impactVelocity;

        public Rigidbody() { all.Add(this); }

        public Vector3 velocity { get { return linear; } set { linear = value; } }
        /// <summary>World-space, radians a second.</summary>
        public Vector3 angularVelocity { get { return angular; } set { angular = value; } }
        public float mass { get { return massValue; } set { massValue = Math.Max(1e-7f, value); } }
        public float drag { get { return dragValue; } set { dragValue = value; } }
        public float angularDrag { get { return angularDragValue; } set { angularDragValue = value; } }
        public bool useGravity { get { return gravity; } set { gravity = value; } }
        /// <summary>A kinematic body is moved only by its transform; forces are ignored.</summary>
        public bool isKinematic { get { return kinematic; } set { kinematic = value; } }
        public bool freezeRotation { get { return freeze; } set { freeze = value; } }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        /// <summary>Local space; until set, the centre of the body's colliders.</summary>
        public Vector3 centerOfMass
        {
            get
            {
                if (comSet) return com;
                Bounds b;
                return PhysicsWorld.SolidBounds(this, out b) ? transform.InverseTransformPoint(b.center) : Vector3.zero;
            }
            set { com = value; comSet = true; }
        }

        internal bool Live { get { return !destroyed && owner != null && !owner.asset && owner.activeInHierarchy; } }

        public void AddForce(Vector3 f) { if (!kinematic) force += f; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
        public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
        public void AddTorque(Vector3 t) { if (!kinematic) torque += t; }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
        public void AddRelativeTorque(Vector3 t) { AddTorque(transform.TransformDirection(t)); }
        public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z)); }

        /// <summary>A push away from the explosion (lowered by upwardsModifier), fading linearly to nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
        {
            Vector3 centre = transform.TransformPoint(centerOfMass);
            Vector3 from = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
            float dist = Vector3.Distance(explosionPosition, centre);
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = (centre - from).normalized;
            if (dir == Vector3.zero) dir = Vector3.up;
            AddForce(dir * explosionForce * scale);
        }
    }

    /// <summary>Adds force (world) and relativeForce (the body's own axes) to its rigidbody every physics step.</summary>
    [RequireComponent(typeof(Rigidbody))]
    public class ConstantForce : Behaviour
    {
        public Vector3 force, relativeForce;
    }

    public class Joint : Component
    {
        Rigidbody connected;

        /// <summary>The other body; none means a fixed point in the world where the joint began.</summary>
        public Rigidbody connectedBody { get { return connected; } set { connected = value; } }
    }

    /// <summary>Pulls its body and the connected one together when their distance leaves [minDistance, maxDistance].</summary>
    [RequireComponent(typeof(Rigidbody))]
    public class SpringJoint : Joint
    {
        internal static readonly List<SpringJoint> all = new List<SpringJoint>();
        float springValue = 2f, damperValue = 0.2f, min, max;
        [NonSerialized] internal Vector3? worldAnchor;

        public SpringJoint() { all.Add(this); }

        public float spring { get { return springValue; } set { springValue = value; } }
        public float damper { get { return damperValue; } set { damperValue = value; } }
        public float minDistance { get { return min; } set { min = value; } }
        public float maxDistance { get { return max; } set { max = value; } }
    }
}
