// Plain stand-in for Unity's API, not Unity: 2D bodies that move by their velocity, circle and box
// colliders, ray and circle queries and trigger messages, with no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float gravityScale = 1f;
        public bool freezeRotation;

        // src/ pushes only with impulses, and the stand-in's bodies weigh 1.
        public void AddForce(Vector2 force, ForceMode2D mode) => linearVelocity += force;
    }

    public abstract class Collider2D : Component
    {
        public bool isTrigger;

        /// <summary>
        /// Only this object is searched, while Unity's attachedRigidbody can also be a Rigidbody2D
        /// on a parent.
        /// </summary>
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();

        /// <summary>
        /// Shapes sit at the transform position with no offset, rotation or scale, all of which
        /// Unity's colliders take into account.
        /// </summary>
        internal Vector2 center => transform.position;

        internal abstract Vector2 Closest(Vector2 point);

        /// <summary>
        /// How far along the ray the shape starts: 0 from inside it, infinity when it is missed.
        /// </summary>
        internal abstract float Cast(Vector2 origin, Vector2 direction);

        internal bool Within(Vector2 point, float radius) => Vector2.Distance(Closest(point), point) <= radius;

        internal bool Touches(Collider2D other)
        {
            if (this is CircleCollider2D circle)
            {
                return other.Within(center, circle.radius);
            }
            if (other is CircleCollider2D otherCircle)
            {
                return Within(other.center, otherCircle.radius);
            }
            Vector2 reach = (((BoxCollider2D)this).size + ((BoxCollider2D)other).size) / 2f;
            return Mathf.Abs(center.x - other.center.x) <= reach.x && Mathf.Abs(center.y - other.center.y) <= reach.y;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Closest(Vector2 point)
        {
            Vector2 offset = point - center;
            return offset.magnitude <= radius ? point : center + offset.normalized * radius;
        }

        internal override float Cast(Vector2 origin, Vector2 direction)
        {
            Vector2 m = origin - center;
            float b = m.x * direction.x + m.y * direction.y;
            float c = m.sqrMagnitude - radius * radius;
            if (c <= 0f)
            {
                return 0f;
            }
            float discriminant = b * b - c;
            return b > 0f || discriminant < 0f ? float.PositiveInfinity : -b - System.MathF.Sqrt(discriminant);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Closest(Vector2 point) => new Vector2(
            Mathf.Clamp(point.x, center.x - size.x / 2f, center.x + size.x / 2f),
            Mathf.Clamp(point.y, center.y - size.y / 2f, center.y + size.y / 2f));

        internal override float Cast(Vector2 origin, Vector2 direction)
        {
            // Slab test: the ray is inside the box between the latest entry and the earliest exit.
            float enter = 0f;
            float exit = float.PositiveInfinity;
            float[] o = { origin.x - center.x, origin.y - center.y };
            float[] d = { direction.x, direction.y };
            float[] half = { size.x / 2f, size.y / 2f };
            for (int i = 0; i < 2; i++)
            {
                float t1 = (-half[i] - o[i]) / d[i];
                float t2 = (half[i] - o[i]) / d[i];
                if (float.IsNaN(t1) || float.IsNaN(t2))
                {
                    continue;
                }
                enter = Mathf.Max(enter, System.MathF.Min(t1, t2));
                exit = System.MathF.Min(exit, Mathf.Max(t1, t2));
            }
            return enter <= exit ? enter : float.PositiveInfinity;
        }
    }

    /// <summary>
    /// Only the collider is kept, while Unity's hit also reports point, normal, distance and
    /// fraction, and converts to bool.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        private static List<Collider2D> Colliders(int layerMask) => Engine.objects
            .Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0)
            .SelectMany(o => o.components.OfType<Collider2D>()).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = default;
            float nearest = distance;
            foreach (Collider2D collider in Colliders(layerMask))
            {
                float along = collider.Cast(origin, direction.normalized);
                if (along <= nearest)
                {
                    nearest = along;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => c.Within(point, radius)).ToArray();

        /// <summary>
        /// One fixed step: bodies move by their velocity, then OnTriggerEnter2D goes to both objects of
        /// each pair that has just begun to overlap, one of them a trigger and one with a body.
        /// </summary>
        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.transform.position += (Vector3)(body.linearVelocity * Time.fixedDeltaTime);
            }
            // Only entering is reported, while Unity also sends OnTriggerStay2D and
            // OnTriggerExit2D.
            List<Collider2D> all = Colliders(~0);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i];
                    Collider2D b = all[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)
                        || (a.attachedRigidbody == null && b.attachedRigidbody == null) || !a.Touches(b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Tell(a, b);
                        Tell(b, a);
                    }
                }
            }
            touching = now;
        }

        private static void Tell(Collider2D receiver, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in receiver.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send("OnTriggerEnter2D", other);
            }
        }
    }
}
