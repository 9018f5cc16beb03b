// Stand-in for Unity's legacy ParticleEmitter, Particle and WorldParticleCollider (UnityEngine): particles are simulated
// (emitted, moved, aged out), not drawn; with a world particle collider that sends collision messages, a particle that
// moves into a collider sends OnParticleCollision to the collider's object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component
    {
        public ParticleEmitter particleEmitter { get { return GetComponent(typeof(ParticleEmitter)) as ParticleEmitter; } }
    }

    public sealed partial class GameObject
    {
        public ParticleEmitter particleEmitter { get { return GetComponent(typeof(ParticleEmitter)) as ParticleEmitter; } }
    }

    public struct Particle
    {
        public Vector3 position;
        public Vector3 velocity;
        public float energy;
        public float size;
    }

    // The emitter catches up with the frames that passed whenever it is read or changed: each
    // frame it ages and moves its particles, drops those out of energy, and while emit is on (and
    // it is enabled and active) spawns between minEmission and maxEmission a second.
    public class ParticleEmitter : Component
    {
        public bool enabled = true;
        bool emitting = true;
        public float minEmission = 50f, maxEmission = 50f;
        public float minEnergy = 3f, maxEnergy = 3f;
        public float minSize = 0.1f, maxSize = 0.1f;
        public Vector3 worldVelocity, localVelocity, rndVelocity;
        public bool useWorldSpace = true;

        [NonSerialized] List<Particle> live = new List<Particle>();
        [NonSerialized] float carry;
        [NonSerialized] int simulatedFrame = Time.frameCount;
        static readonly System.Random rng = new System.Random(1);

        public bool emit
        {
            get { return emitting; }
            set { Simulate(); emitting = value; }
        }

        public int particleCount { get { Simulate(); return live.Count; } }

        // A copy, as in Unity: change it and assign it back.
        public Particle[] particles
        {
            get { Simulate(); return live.ToArray(); }
            set { Simulate(); live = new List<Particle>(value ?? new Particle[0]); }
        }

        void Simulate()
        {
            int now = Time.frameCount, steps = now - simulatedFrame;
            simulatedFrame = now;
            if (steps <= 0) return;
            float dt = Time.deltaTime;
            bool on = emitting && enabled && gameObject != null && gameObject.activeInHierarchy;
            // Frames older than the longest life leave nothing behind but the ageing of what exists.
            int kept = Math.Min(steps, (int)Math.Ceiling(Math.Max(maxEnergy, minEnergy) / dt) + 1);
            if (steps > kept) Step((steps - kept) * dt, false);
            for (int i = 0; i < kept; i++) Step(dt, on);
        }

        void Step(float dt, bool spawn)
        {
            for (int i = live.Count - 1; i >= 0; i--)
            {
                Particle p = live[i];
                p.energy -= dt;
                if (p.energy <= 0f) { live.RemoveAt(i); continue; }
                p.position += p.velocity * dt;
                live[i] = p;
                Collide(p, dt);
            }
            if (!spawn) return;
            carry += Range(minEmission, maxEmission) * dt;
            for (; carry >= 1f; carry -= 1f)
            {
                Vector3 rnd = new Vector3(Range(-rndVelocity.x, rndVelocity.x), Range(-rndVelocity.y, rndVelocity.y), Range(-rndVelocity.z, rndVelocity.z));
                Vector3 velocity = worldVelocity + transform.TransformDirection(localVelocity) + rnd;
                live.Add(new Particle
                {
                    position = useWorldSpace ? transform.position : Vector3.zero,
                    velocity = useWorldSpace ? velocity : transform.InverseTransformDirection(velocity),
                    energy = Range(minEnergy, maxEnergy),
                    size = Range(minSize, maxSize)
                });
            }
        }

        // A particle that this step moved into a collider on the collidesWith layers: the collider's object is told,
        // with the emitter's object as the argument.
        void Collide(Particle p, float dt)
        {
            WorldParticleCollider wpc = GetComponent<WorldParticleCollider>();
            if (wpc == null || !wpc.sendCollisionMessage) return;
            Vector3 now = useWorldSpace ? p.position : transform.TransformPoint(p.position);
            Vector3 before = now - (useWorldSpace ? p.velocity : transform.TransformDirection(p.velocity)) * dt;
            foreach (Collider c in Collider.all.ToArray())
            {
                if (!c.Live || c.isTrigger || (wpc.collidesWith & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.WorldBounds();
                if (b.Contains(now) && !b.Contains(before)) c.gameObject.SendMessage("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }

        static float Range(float a, float b) { return a + (b - a) * (float)rng.NextDouble(); }
    }

    public class WorldParticleCollider : Component
    {
        public bool sendCollisionMessage;
        public LayerMask collidesWith = -1;
    }
}
