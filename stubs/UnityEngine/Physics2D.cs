// Stand-in for Unity's 2D physics: rigid bodies with gravity, axis-aligned box colliders (rotation
// and scale are not applied) that stop dynamic bodies, trigger and collision messages, and the
// overlap and ray queries the game calls. Queries look at enabled colliders of active objects,
// nearest first.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        public float mass = 1f;
        [NonSerialized] internal Vector2? movePosition;
        [NonSerialized] internal float? moveRotation;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>
        /// The angle in degrees about the z axis.
        /// </summary>
        public float rotation
        {
            get { return transform.rotation.AngleZ; }
            set { transform.rotation = Quaternion.AngleAxis(value, Vector3.forward); }
        }

        public void MovePosition(Vector2 position)
        {
            movePosition = position;
        }

        public void MoveRotation(float angle)
        {
            moveRotation = angle;
        }

        public void AddForce(Vector2 force)
        {
            // The velocity changes at once in this stub; Unity's AddForce only adds to the force
            // applied at the next physics step, so velocity reads unchanged until then.
            velocity += force * Time.fixedDeltaTime / mass;
        }
    }

    /// <summary>
    /// Belongs to the Rigidbody2D on its object or a parent; colliders of one body never meet.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal abstract Vector2 Min { get; }

        internal abstract Vector2 Max { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        internal override Vector2 Min { get { return (Vector2)transform.position + offset - size / 2f; } }

        internal override Vector2 Max { get { return (Vector2)transform.position + offset + size / 2f; } }
    }

    /// <summary>
    /// Carries only the other object; Unity's Collision2D also gives contact points, relative
    /// velocity and both colliders.
    /// </summary>
    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>
    /// Only the collider and the point are filled; Unity's hit also gives distance, normal and
    /// fraction and converts to bool, which this struct cannot.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Vector2 point { get; internal set; }

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public static class Physics2D
    {
        const float Contact = 0.01f;
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        internal static HashSet<long> touching = new HashSet<long>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            return Colliders(layerMask).Where(c => Distance(c, point) <= radius).OrderBy(c => Distance(c, point)).FirstOrDefault();
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = -1)
        {
            var min = new Vector2(Mathf.Min(pointA.x, pointB.x), Mathf.Min(pointA.y, pointB.y));
            var max = new Vector2(Mathf.Max(pointA.x, pointB.x), Mathf.Max(pointA.y, pointB.y));
            return Colliders(layerMask).Where(c => Overlap(c.Min, c.Max, min, max, 0f))
                .OrderBy(c => Distance(c, (min + max) / 2f)).ToArray();
        }

        /// <summary>
        /// A ray that starts inside a collider hits it where it starts.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var hit = new RaycastHit2D();
            var dir = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Colliders(layerMask))
            {
                float near = 0f, far = distance;
                for (int axis = 0; axis < 2 && near <= far; axis++)
                {
                    if (Mathf.Abs(dir[axis]) < 1e-9f)
                    {
                        far = origin[axis] < c.Min[axis] || origin[axis] > c.Max[axis] ? -1f : far;
                        continue;
                    }
                    float t1 = (c.Min[axis] - origin[axis]) / dir[axis], t2 = (c.Max[axis] - origin[axis]) / dir[axis];
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                if (near <= far && near < best)
                {
                    best = near;
                    hit.collider = c;
                    hit.point = origin + dir * near;
                }
            }
            return hit;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -1)
        {
            return Raycast(start, end - start, (end - start).magnitude, layerMask);
        }

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Engine.All<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        static float Distance(Collider2D c, Vector2 point)
        {
            var nearest = new Vector2(Mathf.Clamp(point.x, c.Min.x, c.Max.x), Mathf.Clamp(point.y, c.Min.y, c.Max.y));
            return (point - nearest).magnitude;
        }

        static bool Overlap(Vector2 aMin, Vector2 aMax, Vector2 bMin, Vector2 bMax, float margin)
        {
            return aMin.x <= bMax.x + margin && bMin.x <= aMax.x + margin && aMin.y <= bMax.y + margin && bMin.y <= aMax.y + margin;
        }

        /// <summary>
        /// Moves the bodies, pushes dynamic bodies out of the solid colliders they entered, then
        /// sends OnTriggerEnter2D (first step), OnTriggerStay2D and OnCollisionStay2D to both sides
        /// of each touching pair where one side has a body.
        /// </summary>
        internal static void Step(float dt)
        {
            var bodies = Engine.All<Rigidbody2D>();
            foreach (var b in bodies)
            {
                if (b.moveRotation.HasValue)
                {
                    b.rotation = b.moveRotation.Value;
                    b.moveRotation = null;
                }
                if (b.movePosition.HasValue)
                {
                    b.position = b.movePosition.Value;
                    b.movePosition = null;
                    continue;
                }
                if (!b.isKinematic)
                {
                    b.velocity += gravity * b.gravityScale * dt;
                }
                b.position += b.velocity * dt;
            }

            var colliders = Engine.All<Collider2D>().Where(c => c.enabled).ToList();
            var owner = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            foreach (var c in colliders)
            {
                var b = owner[c];
                if (b != null && !b.isKinematic && !c.isTrigger)
                {
                    foreach (var other in colliders)
                    {
                        if (!other.isTrigger && owner[other] != b)
                        {
                            PushOut(b, c, other);
                        }
                    }
                }
            }

            var now = new HashSet<long>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], c = colliders[j];
                    Rigidbody2D ab = owner[a], cb = owner[c];
                    if ((ab == null && cb == null) || ab == cb || !a.enabled || !c.enabled || !Overlap(a.Min, a.Max, c.Min, c.Max, Contact))
                    {
                        continue;
                    }
                    // Only these enter and stay messages exist here; Unity also sends
                    // OnTriggerExit2D, OnCollisionEnter2D and OnCollisionExit2D, which no script
                    // receives in this stub.
                    if (a.isTrigger || c.isTrigger)
                    {
                        long key = ((long)Math.Min(a.id, c.id) << 32) | (uint)Math.Max(a.id, c.id);
                        now.Add(key);
                        if (!touching.Contains(key))
                        {
                            Tell(a, ab, "OnTriggerEnter2D", c);
                            Tell(c, cb, "OnTriggerEnter2D", a);
                        }
                        Tell(a, ab, "OnTriggerStay2D", c);
                        Tell(c, cb, "OnTriggerStay2D", a);
                    }
                    else
                    {
                        Tell(a, ab, "OnCollisionStay2D", new Collision2D { gameObject = c.gameObject });
                        Tell(c, cb, "OnCollisionStay2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            }
            touching = now;
        }

        static void PushOut(Rigidbody2D body, Collider2D c, Collider2D other)
        {
            Vector2 aMin = c.Min, aMax = c.Max, bMin = other.Min, bMax = other.Max;
            var depth = new Vector2(Mathf.Min(aMax.x - bMin.x, bMax.x - aMin.x), Mathf.Min(aMax.y - bMin.y, bMax.y - aMin.y));
            if (depth.x <= 0f || depth.y <= 0f)
            {
                return;
            }
            int axis = depth.x < depth.y ? 0 : 1;
            float side = aMin[axis] + aMax[axis] < bMin[axis] + bMax[axis] ? -1f : 1f;
            var push = Vector2.zero;
            push[axis] = side * depth[axis];
            body.position += push;
            var v = body.velocity;
            if (v[axis] * side < 0f)
            {
                v[axis] = 0f;
                body.velocity = v;
            }
        }

        // The message goes to the collider's object and to its body's object.
        static void Tell(Collider2D c, Rigidbody2D body, string message, object argument)
        {
            Engine.SendTo(c.gameObject, message, argument);
            if (body != null && body.gameObject != c.gameObject)
            {
                Engine.SendTo(body.gameObject, message, argument);
            }
        }
    }
}
