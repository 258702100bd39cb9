// Stand-in for the Unity engine: 2D bodies and box colliders, with no physics engine: velocity moves a body, no
// gravity, and overlapping boxes where one is a trigger raise OnTriggerEnter2D / OnTriggerExit2D on both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Size => Vector2.zero;
        internal Vector2 Min => (Vector2)transform.position + offset - Size * 0.5f;
        internal Vector2 Max => (Vector2)transform.position + offset + Size * 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().Where(c => Vector2.Distance(point, new Vector2(Math.Clamp(point.x, c.Min.x, c.Max.x), Math.Clamp(point.y, c.Min.y, c.Max.y))) <= radius).ToArray();

        static Collider2D[] Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.Live).ToArray();

        internal static void Step()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            }
            Collider2D[] colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unity sends trigger messages only when one of the two objects has a
                    // Rigidbody2D; this stub does not check for one, so two bare colliders with a
                    // trigger still report.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Min.x <= b.Max.x && b.Min.x <= a.Max.x && a.Min.y <= b.Max.y && b.Min.y <= a.Max.y)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in now.Where(p => !touching.Contains(p)))
            {
                Tell(pair, "OnTriggerEnter2D");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 != null && p.Item2 != null))
            {
                Tell(pair, "OnTriggerExit2D");
            }
            touching = now;
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            pair.a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send(message, pair.b));
            pair.b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send(message, pair.a));
        }
    }
}
