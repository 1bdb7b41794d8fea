// A plain stand-in for the Unity engine's 2D physics: axis-aligned boxes (capsules count as boxes)
// and circles, bodies that move by their velocity with no gravity or collision response, contact
// messages, layer masks and the overlap and ray queries the scripts make.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal abstract Shape shape { get; }

        /// <summary>
        /// The transform does not scale or rotate the offset, size or radius here, unlike Unity,
        /// which applies both.
        /// </summary>
        internal Vector2 center => (Vector2)transform.position + offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Shape shape => new Shape(center, size / 2, 0);
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Shape shape => new Shape(center, size / 2, 0);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Shape shape => new Shape(center, Vector2.zero, radius);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public bool freezeRotation { get; set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>An unknown name adds nothing.</summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }

        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(Host.Layers, layerName);
    }

    /// <summary>A box of half-size h around c, grown by radius r (a circle is a box of no size).</summary>
    internal readonly struct Shape
    {
        readonly Vector2 c, h;
        readonly float r;

        public Shape(Vector2 center, Vector2 half, float radius)
        {
            c = center;
            h = half;
            r = radius;
        }

        public bool Overlaps(Shape o)
        {
            float gx = Math.Abs(c.x - o.c.x) - h.x - o.h.x, gy = Math.Abs(c.y - o.c.y) - h.y - o.h.y;
            if (gx < 0 && gy < 0) return true;
            return new Vector2(Math.Max(gx, 0), Math.Max(gy, 0)).magnitude < r + o.r;
        }

        /// <summary>Distance along a unit direction at which the ray enters; 0 from inside, -1 on a miss.</summary>
        public float Enter(Vector2 origin, Vector2 direction)
        {
            if (r > 0)
            {
                Vector2 m = origin - c;
                float b = Vector2.Dot(m, direction), k = m.sqrMagnitude - r * r;
                if (k <= 0) return 0;
                float disc = b * b - k;
                return b > 0 || disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
            }
            float near = 0, far = float.MaxValue;
            float[] o = { origin.x - c.x, origin.y - c.y }, d = { direction.x, direction.y }, half = { h.x, h.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(d[i]) < 1e-6f)
                {
                    if (Math.Abs(o[i]) > half[i]) return -1;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        /// <summary>Axis-aligned; the angle is ignored.</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
            => Overlapping(new Shape(point, size / 2, 0), layerMask);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
            => Overlapping(new Shape(point, Vector2.zero, radius), layerMask);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
            => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        /// <summary>Nearest first; a ray that starts inside a collider hits it at 0.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers)
        {
            Vector2 unit = direction.normalized;
            return Colliders(layerMask)
                .Select(c => new RaycastHit2D { collider = c, distance = c.shape.Enter(origin, unit) })
                .Where(hit => hit.distance >= 0 && hit.distance <= distance)
                .OrderBy(hit => hit.distance)
                .ToArray();
        }

        internal static void Reset(bool settings = true)
        {
            contacts.Clear();
            if (settings) Array.Clear(ignored, 0, ignored.Length);
        }

        /// <summary>
        /// Moves the bodies, then compares the overlapping pairs with the last step's: a new pair
        /// sends an enter message to both sides, and a trigger pair that ended sends an exit message.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Host.Live<Rigidbody2D>()) body.transform.position += (Vector3)(body.velocity * 0.02f);
            List<Collider2D> colliders = Colliders(-1);
            List<Rigidbody2D> bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((bodies[i] is null && bodies[j] is null) || ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (ignored[a.gameObject.layer, b.gameObject.layer] || !a.shape.Overlaps(b.shape)) continue;
                    now.Add((a, b));
                }
            }
            HashSet<(Collider2D, Collider2D)> before = contacts;
            contacts = now;
            foreach (var (a, b) in now.Where(pair => !before.Contains(pair)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Host.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Host.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Host.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Host.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            foreach (var (a, b) in before.Where(pair => !now.Contains(pair)).ToList())
            {
                // Only trigger pairs send an exit message. Unity also sends OnCollisionExit2D when
                // a collision pair parts, as well as the stay messages of both kinds, which this
                // stub never sends.
                if (!a.isTrigger && !b.isTrigger) continue;
                Host.Send(a.gameObject, "OnTriggerExit2D", b);
                Host.Send(b.gameObject, "OnTriggerExit2D", a);
            }
        }

        static List<Collider2D> Colliders(int layerMask)
            => Host.Live<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();

        static Collider2D[] Overlapping(Shape shape, int layerMask) => Colliders(layerMask).Where(c => shape.Overlaps(c.shape)).ToArray();
    }
}
