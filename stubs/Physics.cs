// Stand-in for Unity's 2D physics (UnityEngine): box colliders, raycasts and circle overlaps by layer mask,
// Rigidbody2D with gravity and forces, and the Animator, which only keeps its states and parameters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Every collider is its box: size around the object's position plus offset.
    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset, size = new Vector2(1, 1);
        internal Vector2 min => (Vector2)transform.position + offset - size / 2;
        internal Vector2 max => (Vector2)transform.position + offset + size / 2;
        public Vector2 ClosestPoint(Vector2 p) => new Vector2(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y));
        internal bool Overlaps(Collider2D o) => min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y;
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>
    /// Treated as an axis-aligned box like every collider here, unlike Unity, where a capsule has
    /// rounded ends.
    /// </summary>
    public class CapsuleCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        static IEnumerable<Collider2D> OnLayers(int layerMask) => Host.Active<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        // Nearest first; a ray that starts inside a box hits it at distance 0.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            direction = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in OnLayers(layerMask))
            {
                float near = 0, far = distance;
                if (Slab(origin.x, direction.x, c.min.x, c.max.x, ref near, ref far) && Slab(origin.y, direction.y, c.min.y, c.max.y, ref near, ref far))
                    hits.Add(new RaycastHit2D { collider = c, point = origin + direction * near, distance = near });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (MathF.Abs(direction) < 1e-6f) return origin >= min && origin <= max;
            float a = (min - origin) / direction, b = (max - origin) / direction;
            near = MathF.Max(near, MathF.Min(a, b));
            far = MathF.Min(far, MathF.Max(a, b));
            return near <= far;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            OnLayers(layerMask).Where(c => (c.ClosestPoint(point) - point).magnitude <= radius).ToArray();
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, gravityScale = 1, drag;

        // ForceMode2D.Force over one physics step of 0.02 s.
        public void AddForce(Vector2 force) => velocity += force / mass * 0.02f;

        internal void Step(List<Collider2D> colliders)
        {
            velocity = (velocity + Physics2D.gravity * gravityScale * Time.deltaTime) * Mathf.Clamp(1 - drag * Time.deltaTime, 0, 1);
            transform.position += (Vector3)(velocity * Time.deltaTime);
            // A falling body stops on top of a solid box that its bottom passed in this step.
            Collider2D own = GetComponent<Collider2D>();
            // Contacts are resolved only for a body falling onto the top of a solid box, so
            // sideways and upward motion passes through colliders, unlike Unity's solver, which
            // blocks them.
            if (!own || velocity.y >= 0) return;
            float fell = -velocity.y * Time.deltaTime;
            foreach (Collider2D c in colliders.Where(c => !c.isTrigger && c != own))
            {
                if (own.max.x > c.min.x && own.min.x < c.max.x && own.min.y <= c.max.y && own.min.y + fell >= c.max.y - 1e-4f)
                {
                    transform.position += Vector3.up * (c.max.y - own.min.y);
                    velocity.y = 0;
                }
            }
        }
    }

    public class Animator : Component
    {
        public readonly Dictionary<int, string> States = new Dictionary<int, string>();
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => States[Math.Max(layer, 0)] = stateName;
        /// <summary>
        /// Any name is stored here, unlike Unity, which only sets parameters defined in the
        /// controller and warns about others.
        /// </summary>
        public void SetFloat(string name, float value) => Parameters[name] = value;
        public void SetBool(string name, bool value) => Parameters[name] = value;
    }
}
