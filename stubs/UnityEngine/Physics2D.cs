// Stand-in for Unity's 2D physics: rigidbodies, axis-aligned box colliders, contact messages, Linecast, OverlapCircleAll and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    /// <summary>
    /// There is no mass setting; forces and impulses act as they would with Unity's default mass of
    /// 1.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        internal Vector2 force;
        internal float torque;
        internal float angularVelocity;

        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

        /// <summary>Force is applied over the next physics step (mass 1); Impulse at once.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force;
            }
            else
            {
                this.force += force;
            }
        }

        public void AddTorque(float torque) => this.torque += torque;
    }

    /// <summary>
    /// Every collider is an axis-aligned box: its size and offset scaled by the object's world scale.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        internal virtual Vector2 Size => new Vector2(1f, 1f);

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 center = transform.position;
                return new Bounds(new Vector3(center.x + offset.x * scale.x, center.y + offset.y * scale.y, center.z),
                    new Vector3(Math.Abs(Size.x * scale.x), Math.Abs(Size.y * scale.y), 0f));
            }
        }

        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentRef)
                {
                    Rigidbody2D body = t.go.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        internal override Vector2 Size => size;
    }

    /// <summary>
    /// Treated as a plain box of its size with no rounded ends, and sharedMaterial has no effect on
    /// contacts, unlike Unity.
    /// </summary>
    public sealed class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public PhysicsMaterial2D sharedMaterial { get; set; }
        internal override Vector2 Size => size;
    }

    /// <summary>
    /// Unlike Unity, where a polygon collider follows its points, this one is always the default
    /// unit box scaled by the object.
    /// </summary>
    public sealed class PolygonCollider2D : Collider2D
    {
    }

    /// <summary>
    /// The other side of a contact: its rigidbody's object when it has one, else the collider's.
    /// </summary>
    public class Collision2D
    {
        private readonly Collider2D _collider;
        private readonly Rigidbody2D _body;

        internal Collision2D(Collider2D collider)
        {
            _collider = collider;
            _body = collider.Body;
        }

        public GameObject gameObject => _body != null ? _body.gameObject : _collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        internal Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        /// <summary>
        /// A fixed list here; Unity reads layer names from the project settings.
        /// </summary>
        private static readonly string[] Names =
            { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Ground", "Characters", "DeadCharacters" };

        public static int NameToLayer(string layerName) => Array.IndexOf(Names, layerName);
    }

    public class Physics2D
    {
        private static Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)> _contacts =
            new Dictionary<(int, int), (Collider2D, Collider2D, bool)>();

        private static readonly HashSet<(int, int)> _ignoredLayers = new HashSet<(int, int)>();

        /// <summary>
        /// Read-only here, while Unity lets Physics2D.gravity be set.
        /// </summary>
        public static Vector2 gravity => new Vector2(0f, -9.81f);

        /// <summary>
        /// The layer collision matrix: colliders on these two layers do not touch.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore)
            {
                _ignoredLayers.Add(key);
            }
            else
            {
                _ignoredLayers.Remove(key);
            }
        }

        /// <summary>
        /// The nearest collider on a layer of layerMask that the segment touches (one it starts in counts).
        /// </summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (Collider2D collider in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Bounds box = collider.bounds;
                float enter = 0f, exit = 1f;
                if (Slab(start.x, end.x - start.x, box.center.x, box.size.x, ref enter, ref exit)
                    && Slab(start.y, end.y - start.y, box.center.y, box.size.y, ref enter, ref exit) && enter < best)
                {
                    best = enter;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        private static bool Slab(float start, float delta, float center, float size, ref float enter, ref float exit)
        {
            float min = center - size / 2f, max = center + size / 2f;
            if (Math.Abs(delta) < 1e-9f)
            {
                return start >= min && start <= max;
            }
            float t1 = (min - start) / delta, t2 = (max - start) / delta;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Colliders().Where(c => c.gameObject.layer != 2).Where(c =>
            {
                Bounds box = c.bounds;
                float dx = Math.Max(Math.Abs(point.x - box.center.x) - box.size.x / 2f, 0f);
                float dy = Math.Max(Math.Abs(point.y - box.center.y) - box.size.y / 2f, 0f);
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
        }

        private static List<Collider2D> Colliders()
        {
            return EngineHost.LiveObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider2D>().ToList();
        }

        internal static void Reset()
        {
            _contacts.Clear();
            _ignoredLayers.Clear();
        }

        /// <summary>
        /// Moves the bodies, pushes dynamic ones out of static solid boxes and sends the contact messages.
        /// </summary>
        internal static void Step(float dt)
        {
            var bodies = EngineHost.LiveObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
            foreach (Rigidbody2D body in bodies)
            {
                if (!body.isKinematic)
                {
                    body.velocity += gravity * (body.gravityScale * dt) + body.force * dt;
                    body.angularVelocity += body.torque * dt;
                }
                body.force = Vector2.zero;
                body.torque = 0f;
                Transform t = body.transform;
                t.position = t.position + (Vector3)(body.velocity * dt);
                if (body.angularVelocity != 0f)
                {
                    t.rotation = Quaternion.Euler(0f, 0f, t.eulerAngles.z + body.angularVelocity * dt);
                }
            }
            List<Collider2D> colliders = Colliders();
            var owners = colliders.ToDictionary(c => c, c => c.Body);
            foreach (Collider2D moving in colliders.Where(c => !c.isTrigger && owners[c] != null && !owners[c].isKinematic))
            {
                foreach (Collider2D solid in colliders.Where(c => !c.isTrigger && owners[c] == null))
                {
                    PushOut(owners[moving], moving.bounds, solid.bounds);
                }
            }
            var current = new Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = owners[a], bodyB = owners[b];
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynamic = bodyA != null && !bodyA.isKinematic || bodyB != null && !bodyB.isKinematic;
                    int layerA = a.gameObject.layer, layerB = b.gameObject.layer;
                    // A trigger pair needs no rigidbody on either side here, while Unity sends
                    // trigger messages only when at least one side has a Rigidbody2D; a solid pair
                    // still needs a dynamic body, as in Unity.
                    if (ReferenceEquals(bodyA, bodyB) || !trigger && !dynamic || !Touch(a.bounds, b.bounds)
                        || _ignoredLayers.Contains((Math.Min(layerA, layerB), Math.Max(layerA, layerB))))
                    {
                        continue;
                    }
                    current[(Math.Min(a.id, b.id), Math.Max(a.id, b.id))] = (a, b, trigger);
                }
            }
            var previous = _contacts;
            _contacts = current;
            foreach (var pair in current.Where(p => !previous.ContainsKey(p.Key)).Select(p => p.Value).ToList())
            {
                Contact(pair.a, pair.b, pair.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
                Contact(pair.b, pair.a, pair.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
            }
            // Only trigger pairs get an exit message and no Stay messages are sent, whereas Unity
            // also sends OnCollisionExit2D, OnCollisionStay2D and OnTriggerStay2D.
            foreach (var pair in previous.Where(p => p.Value.trigger && !current.ContainsKey(p.Key)).Select(p => p.Value).ToList())
            {
                Contact(pair.a, pair.b, "OnTriggerExit2D");
                Contact(pair.b, pair.a, "OnTriggerExit2D");
            }
        }

        private static void PushOut(Rigidbody2D body, Bounds a, Bounds b)
        {
            float dx = a.center.x - b.center.x, dy = a.center.y - b.center.y;
            float px = (a.size.x + b.size.x) / 2f - Math.Abs(dx), py = (a.size.y + b.size.y) / 2f - Math.Abs(dy);
            if (px <= 0f || py <= 0f)
            {
                return;
            }
            float sx = dx < 0f ? -1f : 1f, sy = dy < 0f ? -1f : 1f;
            Vector2 v = body.velocity;
            Vector3 p = body.transform.position;
            if (px < py)
            {
                body.transform.position = new Vector3(p.x + sx * px, p.y, p.z);
                body.velocity = new Vector2(v.x * sx < 0f ? 0f : v.x, v.y);
            }
            else
            {
                // Resting on the box: friction slows the sliding.
                body.transform.position = new Vector3(p.x, p.y + sy * py, p.z);
                body.velocity = new Vector2(v.x * 0.9f, v.y * sy < 0f ? 0f : v.y);
            }
        }

        private static bool Touch(Bounds a, Bounds b)
        {
            const float skin = 0.001f;
            return Math.Abs(a.center.x - b.center.x) <= (a.size.x + b.size.x) / 2f + skin
                && Math.Abs(a.center.y - b.center.y) <= (a.size.y + b.size.y) / 2f + skin;
        }

        /// <summary>
        /// Sends the message to the collider's object and, when different, to its rigidbody's object.
        /// </summary>
        private static void Contact(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || self.gameObject.destroyed)
            {
                return;
            }
            object arg = message == "OnCollisionEnter2D" ? new Collision2D(other) : (object)other;
            EngineHost.SendMessage(self.gameObject, message, arg);
            Rigidbody2D body = self.Body;
            if (body != null && !ReferenceEquals(body.gameObject, self.gameObject))
            {
                EngineHost.SendMessage(body.gameObject, message, arg);
            }
        }
    }
}
