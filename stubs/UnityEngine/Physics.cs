// Plain stand-in for the Unity engine: 2D bodies and circle colliders with enter events only; bodies
// move by their velocity and do not push each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Moves each live body by its velocity every physics step, then reports each pair of circles
    /// that newly touches, tested along the straight path both moved since the last step.
    /// </summary>
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public Vector2 position { get => transform.position; set => transform.position = value; }
        /// <summary>A mass of 1: the force is added to the velocity.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
        /// <summary>
        /// Sets the position at once, unlike Unity, where the body moves there during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 target) => position = target;
    }

    /// <summary>A circle of the given radius around its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        internal Vector2? last;

        internal Rigidbody2D body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Ignoring cannot be undone here; Unity's method takes a third argument that can turn
        /// collisions between the pair back on.
        /// </summary>
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        /// <summary>Moves the bodies, then sends OnCollisionEnter2D to both sides of each pair that
        /// touches somewhere along the path moved in this step and did not touch at the step before.</summary>
        internal static void Step()
        {
            List<GameObject> live = Engine.objects.Where(o => o.live).ToList();
            foreach (Rigidbody2D rb in live.SelectMany(o => o.components.OfType<Rigidbody2D>()))
                rb.position += rb.velocity * Time.fixedDeltaTime;
            List<Collider2D> colliders = live.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.body, rb = b.body;
                    if ((ra == null && rb == null) || ra == rb || ignored.Contains((a, b)) || !Touch(a, b))
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        entered.Add((a, b));
                }
            foreach (Collider2D c in colliders)
                c.last = c.transform.position;
            touching = now;
            foreach (var (a, b) in entered)
            {
                Send(a, b);
                Send(b, a);
            }
        }

        static bool Touch(Collider2D a, Collider2D b)
        {
            Vector2 from = (a.last ?? (Vector2)a.transform.position) - (b.last ?? (Vector2)b.transform.position);
            Vector2 move = (Vector2)a.transform.position - (Vector2)b.transform.position - from;
            float length = Vector2.Dot(move, move);
            float t = length > 0 ? Math.Clamp(-Vector2.Dot(from, move) / length, 0, 1) : 0;
            return (from + move * t).magnitude <= a.radius + b.radius;
        }

        static void Send(Collider2D self, Collider2D other)
        {
            var collision = new Collision2D { collider = other, gameObject = (other.body?.gameObject) ?? other.gameObject };
            self.gameObject.SendMessage("OnCollisionEnter2D", collision);
            GameObject owner = self.body?.gameObject;
            if (owner != null && owner != self.gameObject)
                owner.SendMessage("OnCollisionEnter2D", collision);
        }
    }
}
