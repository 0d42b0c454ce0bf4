// Stand-in for Unity's 2D physics, plain: axis-aligned boxes, gravity, impulses and torque,
// trigger messages between overlapping colliders and a ray test (UnityHost.Engine steps it).
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Collider2D : Behaviour
    {
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal virtual bool GetBox(out Vector2 min, out Vector2 max)
        {
            min = max = transform.position;
            return false;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        /// <summary>
        /// The box stays axis-aligned and ignores the transform's rotation, which Unity's
        /// BoxCollider2D follows.
        /// </summary>
        internal override bool GetBox(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.TransformPoint(offset);
            float hx = Mathf.Abs(size.x * s.x) / 2f, hy = Mathf.Abs(size.y * s.y) / 2f;
            min = new Vector2(c.x - hx, c.y - hy);
            max = new Vector2(c.x + hx, c.y + hy);
            return true;
        }
    }

    public sealed class Rigidbody2D : Component
    {
        bool kinematic;
        public float gravityScale = 1f;
        public float mass = 1f;
        public Vector2 velocity;
        public float angularVelocity;

        public bool isKinematic
        {
            get { return kinematic; }
            set
            {
                kinematic = value;
                if (value)
                {
                    velocity = new Vector2(0f, 0f);
                    angularVelocity = 0f;
                }
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float scale = mode == ForceMode2D.Impulse ? 1f / mass : Time.deltaTime / mass;
            velocity = velocity + force * scale;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            float scale = mode == ForceMode2D.Impulse ? 1f / mass : Time.deltaTime / mass;
            // Divides by mass where Unity divides by the body's rotational inertia, so the same
            // torque gives a different spin than in Unity.
            angularVelocity += torque * scale * Mathf.Rad2Deg;
        }

        internal void Step(float dt)
        {
            if (kinematic) return;
            // Gravity is fixed at -9.81 along y, where Unity reads it from Physics2D.gravity.
            velocity = velocity + new Vector2(0f, -9.81f * gravityScale * dt);
            transform.position = transform.position + (Vector3)(velocity * dt);
            if (angularVelocity != 0f) transform.Rotate(new Vector3(0f, 0f, angularVelocity * dt));
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
    }

    public static class Physics2D
    {
        // The first box that the segment from origin, along direction, for distance, meets.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            float len = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 d = len == 0f ? direction : direction * (1f / len);
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (Collider2D c in Engine.ActiveColliders())
            {
                Vector2 min, max;
                if (!c.GetBox(out min, out max)) continue;
                float t;
                if (Enter(origin, d, min, max, out t) && t <= distance && t < bestT)
                {
                    bestT = t;
                    best = new RaycastHit2D { collider = c, point = origin + d * t };
                }
            }
            return best;
        }

        static bool Enter(Vector2 o, Vector2 d, Vector2 min, Vector2 max, out float t)
        {
            float t0 = 0f, t1 = float.MaxValue;
            t = 0f;
            if (!Slab(o.x, d.x, min.x, max.x, ref t0, ref t1)) return false;
            if (!Slab(o.y, d.y, min.y, max.y, ref t0, ref t1)) return false;
            t = t0;
            return true;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (d == 0f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            if (a > b) { float s = a; a = b; b = s; }
            t0 = Mathf.Max(t0, a);
            t1 = b < t1 ? b : t1;
            return t0 <= t1;
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 amin, amax, bmin, bmax;
            if (!a.GetBox(out amin, out amax) || !b.GetBox(out bmin, out bmax)) return false;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y;
        }
    }
}
