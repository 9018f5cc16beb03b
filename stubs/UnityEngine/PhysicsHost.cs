// Stand-in for Unity's physics simulation step (UnityEngine): each frame, after FixedUpdate, springs pull, wheels
// drive, bodies integrate gravity, forces and drag and move; bodies stand on static ground under them, which stops
// their tipping spin and lays them on their face nearest the ground (no solver);
// then touching collider pairs send OnTrigger*/OnCollision* Enter, Stay and Exit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Hosting
{
    public static partial class Host
    {
        static partial void PhysicsStep() { PhysicsWorld.Step(); }
    }
}

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        const float Slack = 0.01f;             // resting contacts count as touching within this
        const float StepUp = 0.3f;             // a body finds ground at most this far above its old bottom
        const float MaxAngularVelocity = 7f;   // Unity's default
        const float Friction = 0.6f;           // Unity's default material, for bodies sliding on the ground

        sealed class Touch { public Collider a, b; public bool trigger; }
        static Dictionary<long, Touch> touching = new Dictionary<long, Touch>();

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            Collider.all.RemoveAll(c => c.destroyed);
            Rigidbody.all.RemoveAll(b => b.destroyed);
            SpringJoint.all.RemoveAll(j => j.destroyed);

            Dictionary<Rigidbody, List<Collider>> parts = new Dictionary<Rigidbody, List<Collider>>();
            foreach (Collider c in Collider.all.ToArray())
            {
                if (!c.Live) continue;
                Rigidbody body = c.attachedRigidbody;
                if (body == null) continue;
                List<Collider> list;
                if (!parts.TryGetValue(body, out list)) parts[body] = list = new List<Collider>();
                list.Add(c);
            }
            foreach (SpringJoint j in SpringJoint.all.ToArray())
                if (j.owner != null && !j.owner.asset && j.owner.activeInHierarchy) Spring(j);
            List<KeyValuePair<Collider, Bounds>> statics = Statics();
            foreach (Rigidbody body in Rigidbody.all.ToArray())
            {
                if (!body.Live) continue;
                List<Collider> own;
                if (!parts.TryGetValue(body, out own)) own = new List<Collider>();
                Integrate(body, own, statics, dt);
            }
            foreach (KeyValuePair<Rigidbody, List<Collider>> p in parts)
            {
                int wheels = p.Value.Count(c => c is WheelCollider);
                foreach (Collider c in p.Value) if (c is WheelCollider) UpdateWheel((WheelCollider)c, p.Key, wheels);
            }
            Contacts();
        }

        // ---------- bodies ----------
        static void Integrate(Rigidbody body, List<Collider> own, List<KeyValuePair<Collider, Bounds>> statics, float dt)
        {
            if (body.isKinematic)
            {
                body.force = body.torque = Vector3.zero;
                body.impactVelocity = body.velocity;
                return;
            }
            ConstantForce push = body.GetComponent<ConstantForce>();
            if (push != null && push.enabled) body.AddForce(push.force + body.transform.TransformDirection(push.relativeForce));
            bool onWheels = Drive(body, own, dt);
            Transform t = body.transform;
            Vector3 v = body.velocity + (body.useGravity ? Physics.gravity * dt : Vector3.zero) + body.force * (dt / body.mass);
            Vector3 w = body.angularVelocity;
            Bounds before;
            List<Vector3> feet = new List<Vector3>();
            bool solid = SolidBounds(own, body, out before);
            if (body.freezeRotation) w = Vector3.zero;
            else
            {
                Vector3 s = solid ? before.size : Vector3.one;
                // One scalar inertia from the solid box's size is used for every axis in this
                // stub, unlike Unity, which gives each body a per-axis inertia tensor derived from
                // its colliders.
                float inertia = body.mass * Math.Max(1f / 6f, (s.x * s.x + s.y * s.y + s.z * s.z) / 18f);
                w += body.torque * (dt / inertia);
            }
            v *= Math.Max(0f, 1f - body.drag * dt);
            w *= Math.Max(0f, 1f - body.angularDrag * dt);
            if (w.magnitude > MaxAngularVelocity) w = w.normalized * MaxAngularVelocity;

            t.position += v * dt;
            float turn = w.magnitude * dt;
            if (turn > 1e-9f) t.rotation = Normalize(Quaternion.AngleAxis(turn * Mathf.Rad2Deg, w) * t.rotation);
            body.impactVelocity = v;

            Bounds after;
            if (solid && SolidBounds(own, body, out after, feet))
            {
                Collider ground;
                // Only static or kinematic solids hold a body up in this stub, and it is measured
                // against bounding boxes, or terrain under the feet, with no solver; two moving
                // bodies pass through each other, unlike Unity, where PhysX pushes them apart
                // using the colliders' real shapes.
                float top = GroundTop(statics, after, feet, before.min.y, StepUp, c => own.Contains(c) || own.Any(o => Physics.Ignored(o, c)), body.gameObject.layer, out ground);
                if (ground != null && after.min.y < top + Slack)
                {
                    if (after.min.y < top) t.position += new Vector3(0f, top - after.min.y, 0f);
                    if (v.y < 0f) v.y = 0f;
                    w = new Vector3(0f, w.y, 0f); // the ground holds it: no rolling or pitching in place
                    // A grounded body is turned at once to lie on its face nearest the ground,
                    // unlike Unity, where it only comes to rest by toppling under contact forces.
                    if (body.useGravity) t.rotation = Flat(t.rotation);
                    if (!onWheels)
                    {
                        Vector3 slide = new Vector3(v.x, 0f, v.z);
                        float loss = Friction * Physics.gravity.magnitude * dt;
                        // Friction here is a fixed deceleration against the ground only, whatever
                        // the materials, unlike Unity, which combines the two colliders' physic
                        // material friction at every contact.
                        v -= slide.magnitude <= loss ? slide : slide.normalized * loss;
                    }
                }
            }
            body.velocity = v;
            body.angularVelocity = w;
            body.force = body.torque = Vector3.zero;
        }

        // Turned so that the body's axis nearest straight down points straight down: it lies on that face.
        static Quaternion Flat(Quaternion q)
        {
            Vector3 low = Vector3.zero;
            foreach (Vector3 a in new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back })
                if ((q * a).y < low.y) low = q * a;
            return Normalize(Quaternion.FromToRotation(low, Vector3.down) * q);
        }

        static Quaternion Normalize(Quaternion q)
        {
            float n = (float)Math.Sqrt(Quaternion.Dot(q, q));
            return n > 0f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : Quaternion.identity;
        }

        // The box around a body's solid shapes, and the points it stands on (box corners; wheels where their tyres
        // meet the ground at rest).
        static bool SolidBounds(List<Collider> own, Rigidbody body, out Bounds box, List<Vector3> feet = null)
        {
            box = new Bounds();
            bool any = false;
            int wheels = own.Count(c => c is WheelCollider);
            foreach (Collider c in own)
            {
                if (c.isTrigger) continue;
                Bounds b = c.WorldBounds();
                WheelCollider wc = c as WheelCollider;
                if (wc != null)
                {
                    Vector3 down = -wc.transform.up;
                    b.center += down * (wc.suspensionDistance - Compression(wc, body, wheels));
                    if (feet != null) feet.Add(b.center + down * b.extents.y);
                }
                else if (feet != null) Feet(b, feet);
                if (any) box.Encapsulate(b); else box = b;
                any = true;
            }
            return any;
        }

        internal static void Feet(Bounds b, List<Vector3> feet)
        {
            Vector3 lo = b.min, hi = b.max;
            feet.Add(new Vector3(b.center.x, lo.y, b.center.z));
            feet.Add(lo);
            feet.Add(new Vector3(hi.x, lo.y, lo.z));
            feet.Add(new Vector3(lo.x, lo.y, hi.z));
            feet.Add(new Vector3(hi.x, lo.y, hi.z));
        }

        internal static bool SolidBounds(Rigidbody body, out Bounds box)
        {
            List<Collider> own = Collider.all.Where(c => c.Live && c.attachedRigidbody == body).ToList();
            return SolidBounds(own, body, out box);
        }

        // How far the body's weight pushes a wheel's spring in.
        static float Compression(WheelCollider w, Rigidbody body, int wheels)
        {
            float spring = w.suspensionSpring.spring;
            if (spring <= 0f) return w.suspensionDistance;
            return Math.Min(w.suspensionDistance, body.mass * Physics.gravity.magnitude / Math.Max(1, wheels) / spring);
        }

        /// <summary>Where the box's bottom must be to stand on the highest static (or kinematic) solid under it that it
        /// could have stood on before moving (at most tolerance above its old bottom); terrain always counts, met by the
        /// feet. Returns -infinity with no ground.</summary>
        internal static float GroundTop(List<KeyValuePair<Collider, Bounds>> statics, Bounds box, List<Vector3> feet, float before, float tolerance, Func<Collider, bool> skip, int layer, out Collider ground)
        {
            float top = float.NegativeInfinity;
            ground = null;
            Vector3 lo = box.min, hi = box.max;
            foreach (KeyValuePair<Collider, Bounds> s in statics)
            {
                Collider c = s.Key;
                if ((Physics.layerIgnores[layer] & (1 << c.gameObject.layer)) != 0 || skip(c)) continue;
                float h;
                TerrainCollider terrain = c as TerrainCollider;
                if (terrain != null)
                {
                    float lift = float.NegativeInfinity;
                    foreach (Vector3 p in feet) lift = Math.Max(lift, terrain.HeightAt(p) - p.y);
                    if (float.IsNegativeInfinity(lift)) continue;
                    h = lo.y + lift;
                }
                else
                {
                    Bounds b = s.Value;
                    if (b.max.x <= lo.x || b.min.x >= hi.x || b.max.z <= lo.z || b.min.z >= hi.z) continue;
                    h = b.max.y;
                    if (h > before + tolerance) continue;
                }
                if (h > top) { top = h; ground = c; }
            }
            return top;
        }

        /// <summary>The solids that hold bodies up: static or kinematic, not triggers, wheels or character controllers.</summary>
        internal static List<KeyValuePair<Collider, Bounds>> Statics()
        {
            List<KeyValuePair<Collider, Bounds>> list = new List<KeyValuePair<Collider, Bounds>>();
            foreach (Collider c in Collider.all.ToArray())
            {
                if (!c.Live || c.isTrigger || c is WheelCollider || c is CharacterController) continue;
                Rigidbody rb = c.attachedRigidbody;
                if (rb != null && !rb.isKinematic) continue;
                list.Add(new KeyValuePair<Collider, Bounds>(c, c is TerrainCollider ? new Bounds() : c.WorldBounds()));
            }
            return list;
        }

        // ---------- wheels ----------
        // Grounded wheels push the body along their heading by motorTorque/radius, brake up to brakeTorque/radius,
        // hold it against sliding sideways, and steered wheels turn it like a bicycle. True when any wheel is grounded.
        static bool Drive(Rigidbody body, List<Collider> own, float dt)
        {
            List<WheelCollider> wheels = own.OfType<WheelCollider>().Where(w => w.grounded).ToList();
            if (wheels.Count == 0) return false;
            Transform t = body.transform;
            Vector3 v = body.velocity, ahead = t.forward, up = t.up;
            Vector3 com = t.TransformPoint(body.centerOfMass);
            float share = body.mass / dt / wheels.Count;
            float frontZ = 0f, rearZ = 0f, frontTan = 0f, rearTan = 0f;
            int front = 0, rear = 0;
            foreach (WheelCollider w in wheels)
            {
                Vector3 n = w.groundHit.normal;
                Vector3 f = w.Heading;
                f = (f - n * Vector3.Dot(f, n)).normalized;
                if (f == Vector3.zero) continue;
                Vector3 side = Vector3.Cross(n, f);
                float r = Math.Max(0.01f, w.radius), vf = Vector3.Dot(v, f);
                // Wheel forces here are motor torque over radius, a capped brake, and a sideways
                // hold scaled by stiffness alone, unlike Unity's WheelCollider, which shapes the
                // forward and sideways grip with the extremum and asymptote points of its friction
                // curves.
                Vector3 push = f * (w.motorTorque / r);
                push -= f * (Math.Sign(vf) * Math.Min(Math.Max(0f, w.brakeTorque) / r, Math.Abs(vf) * share));
                push -= side * (Vector3.Dot(v, side) * share * Mathf.Clamp01(w.sidewaysFriction.stiffness));
                body.force += push;
                float z = Vector3.Dot(w.WorldCenter - com, ahead), tan = (float)Math.Tan(w.steerAngle * Mathf.Deg2Rad);
                if (z >= 0f) { frontZ += z; frontTan += tan; front++; } else { rearZ += z; rearTan += tan; rear++; }
            }
            if (front > 0 && rear > 0 && (frontTan != 0f || rearTan != 0f))
            {
                float wheelbase = frontZ / front - rearZ / rear;
                if (wheelbase > 0.1f)
                {
                    float yaw = Vector3.Dot(v, ahead) * (frontTan / front - rearTan / rear) / wheelbase;
                    Vector3 w = body.angularVelocity;
                    // Steering sets the yaw rate directly from the bicycle geometry in this stub,
                    // unlike Unity, where turning comes from the sideways tire forces.
                    body.angularVelocity = w - up * Vector3.Dot(w, up) + up * yaw;
                }
            }
            return true;
        }

        // A wheel is grounded when a ray down its suspension and radius meets something solid that isn't its own body.
        static void UpdateWheel(WheelCollider w, Rigidbody body, int wheels)
        {
            int layer = w.gameObject.layer;
            RaycastHit hit;
            float reach = w.suspensionDistance + w.radius + Slack;
            w.grounded = Cast(w.WorldCenter, -w.transform.up, reach, Physics.AllLayers,
                c => c.isTrigger || c is WheelCollider || c.attachedRigidbody == body || (Physics.layerIgnores[layer] & (1 << c.gameObject.layer)) != 0, out hit);
            if (!w.grounded) return;
            w.groundHit = new WheelHit { point = hit.point, normal = hit.normal, collider = hit.collider, force = body.mass * Physics.gravity.magnitude / Math.Max(1, wheels) };
            // The rpm here comes from the body's speed along the wheel's heading, unlike Unity,
            // where the wheel spins under its own motor and brake torque.
            w.rpmValue = Vector3.Dot(body.velocity, w.Heading) / (2f * Mathf.PI * Math.Max(0.01f, w.radius)) * 60f;
        }

        // ---------- joints ----------
        static void Spring(SpringJoint j)
        {
            Rigidbody a = j.GetComponent(typeof(Rigidbody)) as Rigidbody, b = j.connectedBody;
            // The spring here pulls between the two objects' positions and adds no torque, unlike
            // Unity's SpringJoint, which works between its anchor and connected anchor points.
            Vector3 pa = j.transform.position, pb;
            if (b != null) pb = b.transform.position;
            else { if (j.worldAnchor == null) j.worldAnchor = pa; pb = j.worldAnchor.Value; }
            Vector3 d = pb - pa;
            float len = d.magnitude;
            if (len < 1e-6f) return;
            float stretch = len > j.maxDistance ? len - j.maxDistance : len < j.minDistance ? len - j.minDistance : 0f;
            if (stretch == 0f) return;
            Vector3 dir = d / len;
            Vector3 va = a != null ? a.velocity : Vector3.zero, vb = b != null ? b.velocity : Vector3.zero;
            float pull = j.spring * stretch + j.damper * Vector3.Dot(vb - va, dir);
            if (a != null) a.AddForce(dir * pull);
            if (b != null) b.AddForce(dir * -pull);
        }

        // ---------- queries ----------
        internal static bool Cast(Vector3 origin, Vector3 direction, float distance, int layerMask, Func<Collider, bool> skip, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float len = direction.magnitude;
            if (len < 1e-12f || !(distance >= 0f)) return false;
            Vector3 dir = direction / len;
            Collider best = null;
            float bestDistance = distance;
            Vector3 bestNormal = Vector3.zero;
            foreach (Collider c in Collider.all.ToArray())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0 || (skip != null && skip(c))) continue;
                float d; Vector3 n;
                if (c.RayEnter(origin, dir, bestDistance, out d, out n) && d <= bestDistance) { best = c; bestDistance = d; bestNormal = n; }
            }
            if (best == null) return false;
            hitInfo.hitCollider = best;
            hitInfo.distance = bestDistance;
            hitInfo.point = origin + dir * bestDistance;
            hitInfo.normal = bestNormal;
            return true;
        }

        /// <summary>Where a unit-direction ray is inside a box: enter (not before 0) to exit.</summary>
        internal static bool Slab(Bounds box, Vector3 origin, Vector3 dir, out float enter, out float exit)
        {
            enter = 0f; exit = float.PositiveInfinity;
            Vector3 lo = box.min, hi = box.max;
            for (int i = 0; i < 3; i++)
            {
                float o = Collider.Axis(origin, i), d = Collider.Axis(dir, i), l = Collider.Axis(lo, i), h = Collider.Axis(hi, i);
                if (Math.Abs(d) < 1e-12f) { if (o < l || o > h) return false; continue; }
                float t1 = (l - o) / d, t2 = (h - o) / d;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                enter = Math.Max(enter, t1);
                exit = Math.Min(exit, t2);
            }
            return exit >= enter;
        }

        // ---------- contacts ----------
        static void Contacts()
        {
            List<Collider> live = Collider.all.Where(c => c.Live && !(c is WheelCollider)).ToList();
            Dictionary<Collider, Rigidbody> bodyOf = new Dictionary<Collider, Rigidbody>();
            Dictionary<Collider, Bounds> box = new Dictionary<Collider, Bounds>();
            foreach (Collider c in live) { bodyOf[c] = c.attachedRigidbody; box[c] = c.WorldBounds(); }
            HashSet<Collider> mobile = new HashSet<Collider>(live.Where(c => bodyOf[c] != null || c is CharacterController));

            Dictionary<long, Touch> now = new Dictionary<long, Touch>();
            foreach (Collider a in mobile)
                foreach (Collider b in live)
                {
                    if (a == b || (mobile.Contains(b) && a.GetInstanceID() > b.GetInstanceID())) continue;
                    Rigidbody ra = bodyOf[a], rb = bodyOf[b];
                    if (ra != null && ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger)
                    {
                        if (!(ra != null && !ra.isKinematic) && !(rb != null && !rb.isKinematic)) continue;
                        if (!Detects(a) || !Detects(b)) continue;
                    }
                    if (Physics.Ignored(a, b)) continue;
                    float slack = trigger ? 0f : Slack;
                    bool overlap = a is TerrainCollider ? a.Touches(box[b], slack)
                        : b is TerrainCollider ? b.Touches(box[a], slack)
                        : Grow(box[a], slack).Intersects(box[b]);
                    if (overlap) now[Physics.PairKey(a, b)] = new Touch { a = a, b = b, trigger = trigger };
                }

            List<KeyValuePair<Touch, string>> events = new List<KeyValuePair<Touch, string>>();
            foreach (KeyValuePair<long, Touch> p in now)
            {
                Touch old;
                bool stay = touching.TryGetValue(p.Key, out old) && old.trigger == p.Value.trigger;
                events.Add(new KeyValuePair<Touch, string>(p.Value, stay ? "Stay" : "Enter"));
            }
            foreach (KeyValuePair<long, Touch> p in touching)
            {
                Touch cur;
                if (now.TryGetValue(p.Key, out cur) && cur.trigger == p.Value.trigger) continue;
                if (p.Value.a.Live && p.Value.b.Live) events.Add(new KeyValuePair<Touch, string>(p.Value, "Exit"));
            }
            touching = now;
            foreach (KeyValuePair<Touch, string> e in events)
            {
                Touch t = e.Key;
                if (t.trigger)
                {
                    Send(t.a, "OnTrigger" + e.Value, t.b);
                    Send(t.b, "OnTrigger" + e.Value, t.a);
                }
                else
                {
                    Send(t.a, "OnCollision" + e.Value, Hit(t.a, t.b, e.Value != "Exit"));
                    Send(t.b, "OnCollision" + e.Value, Hit(t.b, t.a, e.Value != "Exit"));
                }
            }
        }

        static bool Detects(Collider c)
        {
            CharacterController cc = c as CharacterController;
            return cc == null || cc.detectCollisions;
        }

        static Bounds Grow(Bounds b, float by) { b.extents += new Vector3(by, by, by); return b; }

        // To the collider's object and, as Unity does, to its body's object when that is a parent.
        static void Send(Collider self, string message, object arg)
        {
            if (self.destroyed || self.owner == null) return;
            GameObject go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != go) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // The Collision that self receives about other: one contact at the middle of the overlap.
        static Collision Hit(Collider self, Collider other, bool withContact)
        {
            Rigidbody mine = self.attachedRigidbody, theirs = other.attachedRigidbody;
            Vector3 vs = Velocity(self, mine), vo = Velocity(other, theirs);
            Collision c = new Collision { collider = other, rigidbody = theirs, relativeVelocity = vs - vo, contacts = new ContactPoint[0] };
            if (!withContact || self.destroyed || other.destroyed) return c;
            Bounds a = self.WorldBounds(), b = other.WorldBounds();
            Vector3 point, normal;
            TerrainCollider ta = self as TerrainCollider, tb = other as TerrainCollider;
            if (tb != null || ta != null)
            {
                TerrainCollider terrain = tb ?? ta;
                Bounds body = tb != null ? a : b;
                point = new Vector3(body.center.x, terrain.HeightAt(body.center), body.center.z);
                if (float.IsNegativeInfinity(point.y)) point.y = body.min.y;
                normal = terrain.NormalAt(point) * (tb != null ? 1f : -1f);
            }
            else
            {
                Vector3 lo = new Vector3(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y), Math.Max(a.min.z, b.min.z));
                Vector3 hi = new Vector3(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y), Math.Min(a.max.z, b.max.z));
                point = (lo + hi) * 0.5f;
                Vector3 depth = hi - lo;
                int axis = depth.x <= depth.y && depth.x <= depth.z ? 0 : depth.y <= depth.z ? 1 : 2;
                float sign = Collider.Axis(a.center, axis) >= Collider.Axis(b.center, axis) ? 1f : -1f;
                normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
            }
            // A single contact is reported here, at the middle of the two boxes' overlap, with an
            // axis-aligned normal, unlike Unity, which reports the contact points PhysX finds
            // between the actual shapes.
            c.contacts = new[] { new ContactPoint { point = point, normal = normal } };
            return c;
        }

        static Vector3 Velocity(Collider c, Rigidbody body)
        {
            if (body != null) return body.impactVelocity;
            CharacterController cc = c as CharacterController;
            return cc != null ? cc.moved : Vector3.zero;
        }
    }
}
