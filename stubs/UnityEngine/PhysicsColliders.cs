// Stand-in for Unity's colliders (UnityEngine): Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider,
// WheelCollider, TerrainCollider and CharacterController, each with world bounds and a ray test; the collider/rigidbody shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component
    {
        public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
        public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
    }

    public sealed partial class GameObject
    {
        public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
        public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
    }

    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        bool enabledValue = true;
        bool trigger;

        public Collider() { all.Add(this); }

        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public bool isTrigger { get { return trigger; } set { trigger = value; } }
        /// <summary>World-space axis-aligned box around the shape.</summary>
        public Bounds bounds { get { return WorldBounds(); } }
        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent(typeof(Rigidbody)) as Rigidbody;
                    if (body != null) return body;
                }
                return null;
            }
        }

        /// <summary>A ray against this collider alone (layers aside).</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float d; Vector3 n;
            if (!Live || ray.direction == Vector3.zero || !RayEnter(ray.origin, ray.direction.normalized, distance, out d, out n) || d > distance) return false;
            hitInfo.hitCollider = this;
            hitInfo.distance = d;
            hitInfo.point = ray.origin + ray.direction.normalized * d;
            hitInfo.normal = n;
            return true;
        }

        internal bool Live { get { return !destroyed && owner != null && !owner.asset && enabledValue && owner.activeInHierarchy; } }

        // The shape as a box in the transform's local space (scale and rotation applied by the transform).
        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

        /// <summary>
        /// This also backs the public bounds, which here is computed for disabled or inactive
        /// colliders too. Unity returns an empty box for those.
        /// </summary>
        internal virtual Bounds WorldBounds()
        {
            Vector3 c, s;
            LocalBox(out c, out s);
            Transform t = transform;
            Vector3 wc = t.TransformPoint(c);
            Vector3 ax = t.TransformPoint(c + new Vector3(s.x * 0.5f, 0f, 0f)) - wc;
            Vector3 ay = t.TransformPoint(c + new Vector3(0f, s.y * 0.5f, 0f)) - wc;
            Vector3 az = t.TransformPoint(c + new Vector3(0f, 0f, s.z * 0.5f)) - wc;
            Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                                      Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                      Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(wc, ext * 2f);
        }

        // Where a ray (unit direction) enters the shape; false when it misses or starts inside, as in Unity. Shapes may
        // ignore limit (the caller compares), but the terrain stops looking there.
        internal virtual bool RayEnter(Vector3 origin, Vector3 dir, float limit, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.zero;
            Vector3 c, s;
            LocalBox(out c, out s);
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(origin);
            Vector3 d = t.InverseTransformPoint(origin + dir) - o; // one world unit along the ray, in local units
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1; float side = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(o, i), di = Axis(d, i), lo = Axis(c, i) - Math.Abs(Axis(s, i)) * 0.5f, hi = Axis(c, i) + Math.Abs(Axis(s, i)) * 0.5f;
                if (Math.Abs(di) < 1e-12f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di, n = -1f;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; n = 1f; }
                if (t1 > enter) { enter = t1; axis = i; side = n; }
                exit = Math.Min(exit, t2);
            }
            if (axis < 0 || enter < 0f || enter > exit) return false;
            Vector3 local = Vector3.zero;
            if (axis == 0) local.x = side; else if (axis == 1) local.y = side; else local.z = side;
            distance = enter;
            normal = (t.rotation * local).normalized;
            return true;
        }

        // Whether another shape's box touches this shape (terrain compares with its surface, not its box).
        internal virtual bool Touches(Bounds other, float slack)
        {
            Bounds mine = WorldBounds();
            mine.extents += new Vector3(slack, slack, slack);
            return mine.Intersects(other);
        }

        internal static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        internal static float MaxScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal static bool RaySphere(Vector3 origin, Vector3 dir, Vector3 center, float radius, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.zero;
            Vector3 m = origin - center;
            float b = Vector3.Dot(m, dir), c = Vector3.Dot(m, m) - radius * radius;
            if (c <= 0f || b > 0f) return false;
            float disc = b * b - c;
            if (disc < 0f) return false;
            distance = -b - (float)Math.Sqrt(disc);
            normal = (origin + dir * distance - center).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 centerValue;
        Vector3 sizeValue = Vector3.one;

        public Vector3 center { get { return centerValue; } set { centerValue = value; } }
        public Vector3 size { get { return sizeValue; } set { sizeValue = value; } }

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = centerValue; s = sizeValue; }
    }

    public class SphereCollider : Collider
    {
        Vector3 centerValue;
        float radiusValue = 0.5f;

        public Vector3 center { get { return centerValue; } set { centerValue = value; } }
        public float radius { get { return radiusValue; } set { radiusValue = value; } }

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = centerValue; s = Vector3.one * radiusValue * 2f; }
        internal override Bounds WorldBounds()
        {
            return new Bounds(transform.TransformPoint(centerValue), Vector3.one * (radiusValue * MaxScale(transform) * 2f));
        }
        internal override bool RayEnter(Vector3 origin, Vector3 dir, float limit, out float distance, out Vector3 normal)
        {
            return RaySphere(origin, dir, transform.TransformPoint(centerValue), radiusValue * MaxScale(transform), out distance, out normal);
        }
    }

    public class CapsuleCollider : Collider
    {
        Vector3 centerValue;
        float radiusValue = 0.5f, heightValue = 2f;
        int directionValue = 1;

        public Vector3 center { get { return centerValue; } set { centerValue = value; } }
        public float radius { get { return radiusValue; } set { radiusValue = value; } }
        public float height { get { return heightValue; } set { heightValue = value; } }
        /// <summary>0, 1, 2: the capsule's axis is local X, Y or Z.</summary>
        public int direction { get { return directionValue; } set { directionValue = value; } }

        /// <summary>
        /// This box alone stands for the capsule in ray and touch tests here, so rays hit its
        /// square corners, whereas Unity tests the rounded shape.
        /// </summary>
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = centerValue; s = CapsuleSize(radiusValue, heightValue, directionValue); }

        internal static Vector3 CapsuleSize(float radius, float height, int direction)
        {
            float d = radius * 2f, h = Math.Max(height, d);
            return new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
        }
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// sharedMesh reads null until assigned, even when a MeshFilter gives the shape, while
        /// Unity fills it from the MeshFilter when the collider is added.
        /// </summary>
        Mesh mesh;

        /// <summary>The mesh whose bounds give the shape; when unset, the MeshFilter's mesh, as Unity assigns it.</summary>
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }

        /// <summary>
        /// The mesh's bounding box stands for the whole mesh here, so rays stop on its box rather
        /// than its triangles as in Unity. With no mesh or a zero-size one, a unit box is used,
        /// where Unity's collider would have nothing to hit.
        /// </summary>
        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            Mesh m = mesh;
            if (m == null) { MeshFilter f = GetComponent(typeof(MeshFilter)) as MeshFilter; if (f != null) m = f.sharedMesh; }
            Bounds b = m == null ? new Bounds() : m.bounds;
            if (b.size == Vector3.zero) { c = Vector3.zero; s = Vector3.one; return; }
            c = b.center; s = b.size;
        }
    }

    /// <summary>A spring's settings (WheelCollider.suspensionSpring).</summary>
    public struct JointSpring
    {
        /// <summary>
        /// Unity's JointSpring also carries damper and targetPosition; only spring exists here.
        /// </summary>
        public float spring;
    }

    /// <summary>A tyre friction curve, kept as data; stiffness scales the plain sideways grip.</summary>
    public struct WheelFrictionCurve
    {
        public float extremumSlip { get; set; }
        public float extremumValue { get; set; }
        public float asymptoteSlip { get; set; }
        public float asymptoteValue { get; set; }
        public float stiffness { get; set; }
    }

    public struct WheelHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider collider { get; set; }
        /// <summary>
        /// Unity's WheelHit also has forwardDir, sidewaysDir, forwardSlip and sidewaysSlip, which
        /// are absent here.
        /// </summary>
        public float force { get; set; }
    }

    /// <summary>A ray-cast wheel: it holds the car up at its suspension, and when grounded drives, brakes and grips.</summary>
    public class WheelCollider : Collider
    {
        Vector3 centerValue;
        float radiusValue = 0.5f, suspension = 0.1f;
        JointSpring springValue = new JointSpring { spring = 5500f };
        float motor, brake, steer;
        WheelFrictionCurve forward = Curve(), sideways = Curve();
        [NonSerialized] internal bool grounded;
        [NonSerialized] internal WheelHit groundHit;
        [NonSerialized] internal float rpmValue;

        static WheelFrictionCurve Curve()
        {
            return new WheelFrictionCurve { extremumSlip = 1f, extremumValue = 20000f, asymptoteSlip = 2f, asymptoteValue = 10000f, stiffness = 1f };
        }

        public Vector3 center { get { return centerValue; } set { centerValue = value; } }
        public float radius { get { return radiusValue; } set { radiusValue = value; } }
        public float suspensionDistance { get { return suspension; } set { suspension = value; } }
        public JointSpring suspensionSpring { get { return springValue; } set { springValue = value; } }
        public float motorTorque { get { return motor; } set { motor = value; } }
        public float brakeTorque { get { return brake; } set { brake = value; } }
        /// <summary>Degrees about the wheel's up axis; positive turns right.</summary>
        public float steerAngle { get { return steer; } set { steer = value; } }
        public WheelFrictionCurve forwardFriction { get { return forward; } set { forward = value; } }
        public WheelFrictionCurve sidewaysFriction { get { return sideways; } set { sideways = value; } }
        public bool isGrounded { get { return grounded; } }
        public float rpm { get { return rpmValue; } }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = groundHit;
            return grounded;
        }

        internal Vector3 WorldCenter { get { return transform.TransformPoint(centerValue); } }
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = centerValue; s = Vector3.one * radiusValue * 2f; }
        internal override Bounds WorldBounds() { return new Bounds(WorldCenter, Vector3.one * (radiusValue * MaxScale(transform) * 2f)); }
        internal override bool RayEnter(Vector3 origin, Vector3 dir, float limit, out float distance, out Vector3 normal)
        {
            return RaySphere(origin, dir, WorldCenter, radiusValue * MaxScale(transform), out distance, out normal);
        }

        // The steered rolling direction.
        internal Vector3 Heading { get { return transform.rotation * (Quaternion.AngleAxis(steer, Vector3.up) * Vector3.forward); } }
    }

    /// <summary>The ground of a Terrain: heights from its TerrainData, placed at the transform's position.</summary>
    public class TerrainCollider : Collider
    {
        TerrainData data;

        public TerrainData terrainData { get { return data; } set { data = value; } }

        // World height of the surface under p, or -infinity outside the terrain.
        internal float HeightAt(Vector3 p)
        {
            if (data == null) return float.NegativeInfinity;
            Vector3 origin = transform.position, size = data.size;
            float x = p.x - origin.x, z = p.z - origin.z;
            if (size.x <= 0f || size.z <= 0f || x < 0f || z < 0f || x > size.x || z > size.z) return float.NegativeInfinity;
            return origin.y + data.GetInterpolatedHeight(x / size.x, z / size.z);
        }

        internal override Bounds WorldBounds()
        {
            Vector3 size = data == null ? Vector3.zero : data.size;
            return new Bounds(transform.position + size * 0.5f, size);
        }

        internal override bool Touches(Bounds other, float slack)
        {
            return other.min.y <= HeightAt(other.center) + slack;
        }

        // Steps along the ray inside the terrain's box until it passes below the surface, then bisects.
        internal override bool RayEnter(Vector3 origin, Vector3 dir, float limit, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.up;
            if (data == null) return false;
            float enter, far;
            Bounds box = WorldBounds();
            box.extents += new Vector3(0.01f, 0.01f, 0.01f); // a flat terrain lies on its box's floor
            if (!PhysicsWorld.Slab(box, origin, dir, out enter, out far) || enter > limit) return false;
            far = Math.Min(far, limit);
            int res = Math.Max(2, data.heightmapResolution);
            float step = Math.Max(0.05f, Math.Min(data.size.x, data.size.z) / (res - 1) * 0.5f);
            float prev = enter;
            if (Below(origin + dir * prev)) return false; // starts under the ground
            for (float t = enter + step; ; t += step)
            {
                if (t > far) t = far;
                if (Below(origin + dir * t))
                {
                    float lo = prev, hi = t;
                    for (int i = 0; i < 20; i++) { float mid = (lo + hi) * 0.5f; if (Below(origin + dir * mid)) hi = mid; else lo = mid; }
                    distance = hi;
                    normal = NormalAt(origin + dir * hi);
                    return true;
                }
                if (t >= far) return false;
                prev = t;
            }
        }

        bool Below(Vector3 p)
        {
            float h = HeightAt(p);
            return !float.IsNegativeInfinity(h) && p.y <= h;
        }

        internal Vector3 NormalAt(Vector3 p)
        {
            float e = Math.Max(0.05f, data.size.x / Math.Max(1, data.heightmapResolution - 1));
            float hx0 = HeightAt(p - new Vector3(e, 0f, 0f)), hx1 = HeightAt(p + new Vector3(e, 0f, 0f));
            float hz0 = HeightAt(p - new Vector3(0f, 0f, e)), hz1 = HeightAt(p + new Vector3(0f, 0f, e));
            float h = HeightAt(p);
            if (float.IsNegativeInfinity(hx0)) hx0 = h;
            if (float.IsNegativeInfinity(hx1)) hx1 = h;
            if (float.IsNegativeInfinity(hz0)) hz0 = h;
            if (float.IsNegativeInfinity(hz1)) hz1 = h;
            return new Vector3(-(hx1 - hx0) / (2f * e), 1f, -(hz1 - hz0) / (2f * e)).normalized;
        }
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>A capsule moved by Move: it slides through walls but stands on the ground under it.</summary>
    public class CharacterController : Collider
    {
        Vector3 centerValue;
        float heightValue = 2f;
        /// <summary>
        /// The capsule radius is fixed at 0.5 with no radius property, while Unity lets radius be
        /// set. slopeLimit, stepOffset and SimpleMove are likewise absent.
        /// </summary>
        const float Radius = 0.5f;
        bool detect = true;
        [NonSerialized] bool grounded;
        [NonSerialized] internal Vector3 moved;

        public Vector3 center { get { return centerValue; } set { centerValue = value; } }
        public float height { get { return heightValue; } set { heightValue = value; } }
        /// <summary>Whether rigidbodies collide with it; triggers still see it.</summary>
        public bool detectCollisions { get { return detect; } set { detect = value; } }
        /// <summary>Whether the last Move ended standing on something.</summary>
        public bool isGrounded { get { return grounded; } }

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = centerValue; s = CapsuleCollider.CapsuleSize(Radius, heightValue, 1); }

        public CollisionFlags Move(Vector3 motion)
        {
            Transform t = transform;
            Vector3 start = t.position;
            float before = WorldBounds().min.y;
            t.position = start + motion;
            Bounds box = WorldBounds();
            Collider ground;
            List<Vector3> feet = new List<Vector3> { new Vector3(box.center.x, box.min.y, box.center.z) };
            float top = PhysicsWorld.GroundTop(PhysicsWorld.Statics(), box, feet, before, 0.3f + Math.Max(0f, motion.y), c => c == this || c.transform.IsChildOf(t), owner.layer, out ground);
            grounded = ground != null && box.min.y <= top + 0.01f && motion.y <= 0.01f;
            if (ground != null && box.min.y < top) t.position += new Vector3(0f, top - box.min.y, 0f);
            moved = (t.position - start) / Time.fixedDeltaTime;
            // Only Below or None comes back, and Sides and Above are never reported, whereas Unity
            // sets them when the move hits a wall or ceiling.
            return grounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }
}
