// Stand-in for Unity's Physics queries (UnityEngine): Raycast, Linecast, OverlapSphere, IgnoreCollision and
// IgnoreLayerCollision over the colliders' shapes, with RaycastHit, Collision and ContactPoint.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        internal const int DefaultRaycastLayers = ~(1 << 2); // all but layer 2, "Ignore Raycast"
        internal const int AllLayers = -1;
        static Vector3 g = new Vector3(0f, -9.81f, 0f);
        internal static readonly HashSet<long> ignoredPairs = new HashSet<long>();
        internal static readonly int[] layerIgnores = new int[32];

        public static Vector3 gravity { get { return g; } set { g = value; } }

        /// <summary>
        /// Unity also offers Raycast(Ray) and Raycast(Ray, distance, layerMask) without a hit
        /// result. Only the overloads here exist, so such calls won't compile against this stub.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Cast(origin, direction, distance, layerMask, out hit);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, distance, layerMask, out hitInfo);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, distance, layerMask, out hitInfo);
        }

        /// <summary>
        /// Unity's Linecast(start, end, layerMask) form without hitInfo is absent here.
        /// </summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            Vector3 d = end - start;
            return Cast(start, d, d.magnitude, layerMask, out hitInfo);
        }

        /// <summary>Colliders whose bounding boxes reach into the sphere (Unity 4 also tests bounding volumes only).</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Collider.all.ToArray())
                if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && c.WorldBounds().SqrDistance(position) <= radius * radius)
                    found.Add(c);
            return found.ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            // Only null or destroyed colliders are refused here, so disabled or inactive ones are
            // accepted, where Unity logs this error for them.
            if (collider1 == null || collider2 == null) { Debug.LogError("Ignore collision failed. Both colliders need to be activated when calling this IgnoreCollision"); return; }
            // The pair stays ignored until this is called again with ignore false, even after
            // either collider is deactivated. Unity drops the ignore state when a collider is
            // deactivated.
            long key = PairKey(collider1, collider2);
            if (ignore) ignoredPairs.Add(key); else ignoredPairs.Remove(key);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) { Debug.LogError("layer numbers must be between 0 and 31"); return; }
            if (ignore) { layerIgnores[layer1] |= 1 << layer2; layerIgnores[layer2] |= 1 << layer1; }
            else { layerIgnores[layer1] &= ~(1 << layer2); layerIgnores[layer2] &= ~(1 << layer1); }
        }

        internal static long PairKey(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        internal static bool Ignored(Collider a, Collider b)
        {
            return (layerIgnores[a.gameObject.layer] & (1 << b.gameObject.layer)) != 0 || ignoredPairs.Contains(PairKey(a, b));
        }

        // The nearest shape the ray enters within distance; triggers count, as with Unity 4's default "Raycasts Hit Triggers".
        static bool Cast(Vector3 origin, Vector3 direction, float distance, int layerMask, out RaycastHit hitInfo)
        {
            return PhysicsWorld.Cast(origin, direction, distance, layerMask, null, out hitInfo);
        }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return hitCollider; } }
        public Rigidbody rigidbody { get { return hitCollider == null ? null : hitCollider.attachedRigidbody; } }
        /// <summary>The hit body's transform when the collider belongs to a Rigidbody, else the collider's.</summary>
        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                if (body != null) return body.transform;
                return hitCollider == null ? null : hitCollider.transform;
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        /// <summary>Points away from the other collider, toward the one receiving the message.</summary>
        public Vector3 normal { get; internal set; }
    }

    /// <summary>What OnCollisionEnter/Stay/Exit receive: the other collider, its body and the touch.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider == null ? null : collider.transform; } }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider == null ? null : collider.gameObject; } }
    }
}
