// Stand-in for the Unity engine's 2D physics: bodies under gravity that rest on solid colliders
// without a body, trigger messages, casts. Colliders are world-aligned boxes. Not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        [NonSerialized] internal Vector2 force;

        /// <summary>The force acts over the next physics step.</summary>
        public void AddForce(Vector2 f) { force += f; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal abstract Vector2 HalfSize { get; }

        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector2 center = transform.TransformPoint(offset), half = HalfSize;
            min = center - half;
            max = center + half;
        }

        internal bool Overlaps(Collider2D other)
        {
            Bounds(out Vector2 aMin, out Vector2 aMax);
            other.Bounds(out Vector2 bMin, out Vector2 bMax);
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 HalfSize
        {
            get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) * 0.5f; }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 HalfSize
        {
            get { Vector3 s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Vector2(r, r); }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            ignoredPairs.Clear(); ignoredLayers.Clear(); touching.Clear();
            gravity = new Vector2(0f, -9.81f);
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (collider1 == null || collider2 == null) throw new ArgumentNullException(collider1 == null ? "collider1" : "collider2");
            if (ignore) { ignoredPairs.Add((collider1, collider2)); ignoredPairs.Add((collider2, collider1)); }
            else { ignoredPairs.Remove((collider1, collider2)); ignoredPairs.Remove((collider2, collider1)); }
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }
            else { ignoredLayers.Remove((layer1, layer2)); ignoredLayers.Remove((layer2, layer1)); }
        }

        static bool Ignored(Collider2D a, Collider2D b)
        {
            return ignoredPairs.Contains((a, b)) || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));
        }

        static List<Collider2D> ActiveColliders()
        {
            return Engine.live.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
        }

        /// <summary>One step: bodies move, come to rest on solid colliders without a body, and trigger
        /// overlaps send OnTriggerEnter2D once, then OnTriggerStay2D, to the scripts of both objects.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = ActiveColliders();
            List<Collider2D> ground = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            foreach (Rigidbody2D body in Engine.live.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                if (!body.isKinematic)
                    body.velocity += gravity * body.gravityScale * dt + body.force / body.mass * Time.fixedDeltaTime;
                body.force = Vector2.zero;
                body.transform.position += (Vector3)(body.velocity * dt);
                // Only a body's solid colliders are resolved, and only against solid colliders
                // without a body, so two bodies pass through each other and kinematic bodies get
                // pushed out too; Unity resolves contacts between bodies, sends collision messages
                // and does not push kinematic bodies.
                foreach (Collider2D own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
                    foreach (Collider2D solid in ground.Where(g => !Ignored(own, g) && own.Overlaps(g)))
                        PushOut(body, own, solid);
            }
            List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
            Rigidbody2D[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = bodies[i], bodyB = bodies[j];
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB || !(a.isTrigger || b.isTrigger) || Ignored(a, b) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                }
            // No OnTriggerExit2D is sent when a pair stops overlapping; the pair just drops out of
            // touching, whereas Unity sends OnTriggerExit2D to both objects.
            HashSet<(Collider2D, Collider2D)> before = touching;
            touching = new HashSet<(Collider2D, Collider2D)>(now);
            foreach ((Collider2D a, Collider2D b) in now)
            {
                string message = before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(a, b, message);
                Send(b, a, message);
            }
        }

        static void Send(Collider2D to, Collider2D other, string message)
        {
            if (to == null || other == null || !to.enabled || !to.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour mb in to.gameObject.GetComponents<MonoBehaviour>())
                if (mb.enabled) Engine.Call(mb, message, other);
        }

        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D solid)
        {
            own.Bounds(out Vector2 aMin, out Vector2 aMax);
            solid.Bounds(out Vector2 bMin, out Vector2 bMax);
            float up = bMax.y - aMin.y, down = aMax.y - bMin.y, right = bMax.x - aMin.x, left = aMax.x - bMin.x;
            float dy = up < down ? up : -down, dx = right < left ? right : -left;
            if (Math.Abs(dy) <= Math.Abs(dx))
            {
                body.transform.position += new Vector3(0f, dy, 0f);
                if (body.velocity.y * dy < 0f) body.velocity = new Vector2(body.velocity.x, 0f);
            }
            else
            {
                body.transform.position += new Vector3(dx, 0f, 0f);
                if (body.velocity.x * dx < 0f) body.velocity = new Vector2(0f, body.velocity.y);
            }
        }

        /// <summary>The first collider, trigger or not, on the ray, leaving out the Ignore Raycast layer;
        /// one that holds the origin is hit at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 d = direction.normalized;
            foreach (Collider2D c in ActiveColliders().Where(c => c.gameObject.layer != 2))
            {
                c.Bounds(out Vector2 min, out Vector2 max);
                float enter = 0f, exit = distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref enter, ref exit) || !Slab(origin.y, d.y, min.y, max.y, ref enter, ref exit)) continue;
                if (enter < best.distance) best = new RaycastHit2D { collider = c, distance = enter };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(dir) < 1e-8f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            return Raycast(start, end - start, (end - start).magnitude);
        }
    }
}
