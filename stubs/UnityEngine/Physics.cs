// A stand-in for the Unity engine: 2D bodies, circle colliders, contacts, raycasts and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        internal Vector2 force;
        internal float torque;

        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public bool isKinematic;

        public void AddForce(Vector2 force) => this.force += force;
        public void AddTorque(float torque) => this.torque += torque;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        internal Collision2D(GameObject gameObject) => this.gameObject = gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>"Default" is layer 0; other names get layers from 8 on as they are first named.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name gets a new layer here; Unity's NameToLayer returns -1 for a name
            // that is not defined.
            if (!names.Contains(layerName))
                names.Add(layerName);
            int index = names.IndexOf(layerName);
            return index == 0 ? 0 : index + 7;
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
                ignored.Add((collider1, collider2));
            else
                ignored.RemoveWhere(p => p == (collider1, collider2) || p == (collider2, collider1));
        }

        /// <summary>The nearest circle on a layer in the mask that the ray meets; a ray starting inside one hits it.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D nearest = new RaycastHit2D();
            float nearestDistance = float.MaxValue;
            Vector2 d = direction.normalized;
            foreach (CircleCollider2D circle in Circles().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector2 fromCentre = origin - (Vector2)circle.transform.position;
                float along = fromCentre.x * d.x + fromCentre.y * d.y;
                float outside = fromCentre.x * fromCentre.x + fromCentre.y * fromCentre.y - circle.radius * circle.radius;
                float discriminant = along * along - outside;
                if (outside > 0 && (along > 0 || discriminant < 0))
                    continue;
                float hitDistance = outside <= 0 ? 0 : -along - MathF.Sqrt(discriminant);
                if (hitDistance <= distance && hitDistance < nearestDistance)
                {
                    nearestDistance = hitDistance;
                    nearest.collider = circle;
                }
            }
            return nearest;
        }

        internal static void Clear()
        {
            ignored.Clear();
            touching.Clear();
        }

        static List<CircleCollider2D> Circles() =>
            Engine.ActiveObjects().Select(o => o.GetComponent<CircleCollider2D>()).Where(c => c != null).ToList();

        /// <summary>Moves the bodies by this frame's forces, then sends the contacts that have just begun.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody2D body in Engine.ActiveObjects().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                if (!body.isKinematic)
                {
                    // Gravity is never applied, whatever gravityScale is; Unity pulls each
                    // non-kinematic body by gravity times gravityScale.
                    body.velocity += body.force * deltaTime;
                    body.angularVelocity += body.torque * deltaTime;
                    body.transform.position += (Vector3)(body.velocity * deltaTime);
                    body.transform.Rotate(0, 0, body.angularVelocity * deltaTime);
                }
                body.force = new Vector2(0, 0);
                body.torque = 0;
            }

            List<CircleCollider2D> circles = Circles();
            for (int i = 0; i < circles.Count; i++)
                for (int j = i + 1; j < circles.Count; j++)
                {
                    CircleCollider2D a = circles[i], b = circles[j];
                    bool overlap = Vector3.Distance((Vector2)a.transform.position, (Vector2)b.transform.position) < a.radius + b.radius;
                    // Overlapping solid colliders are not pushed apart, and only Enter messages
                    // are sent; Unity also separates them and sends Stay and Exit messages.
                    if (!overlap || ignored.Contains((a, b)) || ignored.Contains((b, a)))
                        touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                        Touch(a, b);
                }
        }

        static void Touch(Collider2D a, Collider2D b)
        {
            // Messages go to any overlapping pair, even with no Rigidbody2D on either; Unity sends
            // contact messages only when at least one of them has one.
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
            else
            {
                a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(b.gameObject));
                b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(a.gameObject));
            }
        }
    }
}
