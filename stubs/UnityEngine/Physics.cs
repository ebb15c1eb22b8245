// The engine's plain stand-in (not Unity's code): box colliders, rigidbodies, contacts, renderers and animations.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                Rigidbody body = null;
                for (Transform t = transform; t != null && body == null; t = t.parent) body = t.GetComponent<Rigidbody>();
                return body;
            }
        }

        /// <summary>
        /// Only boxes ever touch in this stub; Unity gives contacts for every collider shape.
        /// </summary>
        internal virtual bool Overlaps(Collider other) { return false; }
    }

    /// <summary>An axis-aligned box of <see cref="size"/> around its object's world position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override bool Overlaps(Collider other)
        {
            BoxCollider b = other as BoxCollider;
            if (b == null) return false;
            Vector3 d = transform.position - b.transform.position;
            return Math.Abs(d.x) < (size.x + b.size.x) / 2 && Math.Abs(d.y) < (size.y + b.size.y) / 2 && Math.Abs(d.z) < (size.z + b.size.z) / 2;
        }
    }

    public class Collision
    {
        public readonly Collider collider;
        internal Collision(Collider other) { collider = other; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionY = 4 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;
        Vector3 force;

        public void AddForce(Vector3 f) { force += f; }
        public void AddRelativeForce(Vector3 f) { force += transform.rotation * f; }

        internal void Step(float dt)
        {
            if (useGravity) velocity.y -= 9.81f * dt;
            // Force adds force * dt to velocity with no mass, which matches Unity's default force
            // mode only for a mass of 1; gravity is a fixed 9.81 downward rather than
            // Physics.gravity.
            velocity += force * dt;
            force = Vector3.zero;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            transform.position += velocity * dt;
        }
    }

    /// <summary>The fixed step's bodies and contacts.</summary>
    internal static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Host.Active<Rigidbody>()) body.Step(dt);

            List<Collider> colliders = Host.Active<Collider>().ToList();
            List<Rigidbody> bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || (object)ra == rb) continue;
                    if (a.Overlaps(b)) now.Add((a, b));
                }
            foreach ((Collider a, Collider b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Host.Send(a.gameObject, "OnTriggerEnter", b);
                    Host.Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Host.Send(a.gameObject, "OnCollisionEnter", new Collision(b));
                    Host.Send(b.gameObject, "OnCollisionEnter", new Collision(a));
                }
            }
            // Only trigger pairs get an exit message and no Stay messages are sent, unlike Unity,
            // which also sends OnCollisionExit and the Stay calls.
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p) && p.Item1 != null && p.Item2 != null).ToList())
                if (a.isTrigger || b.isTrigger)
                {
                    Host.Send(a.gameObject, "OnTriggerExit", b);
                    Host.Send(b.gameObject, "OnTriggerExit", a);
                }
            touching = now;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Bounds bounds { get { return new Bounds { center = transform.position }; } }
    }

    public class AnimationState
    {
        public float speed = 1;
        public float time;
        public float length = 1;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState playing;

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name makes a new state here, where Unity's indexer gives null.
                if (!states.ContainsKey(name)) states[name] = new AnimationState();
                return states[name];
            }
        }

        public bool isPlaying { get { return playing != null; } }
        public bool Play(string name) { playing = this[name]; return true; }

        public void Stop()
        {
            playing = null;
            foreach (AnimationState s in states.Values) s.time = 0;
        }

        internal void Advance(float dt)
        {
            if (playing == null) return;
            playing.time += playing.speed * dt;
            if (playing.time > playing.length || playing.time < 0) Stop();
        }

        internal override Component Copy()
        {
            Animation copy = (Animation)base.Copy();
            copy.states = states.ToDictionary(p => p.Key, p => new AnimationState { speed = p.Value.speed, length = p.Value.length });
            copy.playing = null;
            return copy;
        }
    }
}
