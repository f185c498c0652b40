// Stand-in for the engine's physics, rendering and particle components, not the engine: plain
// boxes and timers in place of a physics engine and a renderer, with the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Every collider is a box of this size around its object's position.
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position, reach = (size + other.size) * 0.5f;
            return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
        }
    }

    public class SphereCollider : Collider { }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        // It stands on the top of a solid collider it reaches, and does not sink through it.
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            isGrounded = false;
            foreach (Collider solid in Engine.Colliders().Where(c => c != this && !c.isTrigger && Overlaps(c)))
            {
                Vector3 p = transform.position;
                transform.position = new Vector3(p.x, solid.transform.position.y + (solid.size.y + size.y) / 2, p.z);
                isGrounded = true;
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        Vector3 velocity;

        internal override void Tick()
        {
            if (useGravity)
            {
                velocity += Physics.gravity * Time.deltaTime;
                transform.position += velocity * Time.deltaTime;
            }
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class Texture : Object { }

    public class Material
    {
        public Texture mainTexture;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class Camera : Behaviour
    {
        public float depth;
    }

    // It plays from its start for duration seconds, or until stopped when it loops.
    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool loop;
        float time;
        bool stopped;

        internal override void Tick() => time += Time.deltaTime;

        public bool IsAlive(bool withChildren) =>
            !stopped && (loop || time < duration) || withChildren && Children().Any(p => p.IsAlive(true));

        public void Stop(bool withChildren)
        {
            stopped = true;
            if (withChildren)
                foreach (ParticleSystem child in Children())
                    child.Stop(true);
        }

        IEnumerable<ParticleSystem> Children() =>
            transform.children.Select(c => c.GetComponent<ParticleSystem>()).Where(p => p != null);
    }
}
