// Stand-in for the Unity engine: a plain 2D physics with no solver. Colliders are axis-aligned boxes,
// bodies move by their velocity and gravity, a non-kinematic body is pushed out of solid colliders
// along the axis of least overlap, and pairs that overlap a trigger or touch get Enter, Stay and Exit
// messages.
using System.Collections.Generic;

namespace UnityEngine {

    public struct LayerMask {

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string layerName) {
            return System.Array.IndexOf(Engine.layers, layerName);
        }
    }

    public class Rigidbody2D : Component {

        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        public float mass = 1f;

        public void AddForce(Vector2 force) {
            velocity = velocity + force / mass * Time.fixedDeltaTime;
        }
    }

    public class Collision2D {
        public GameObject gameObject { get; internal set; }
    }

    public abstract class Collider2D : Behaviour {

        public bool isTrigger;
        public Vector2 offset;

        internal abstract void localBox(out Vector2 min, out Vector2 max);

        internal Rigidbody2D body { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>
        /// The box in the world: offset and size times the object's scale, around its position.
        /// </summary>
        internal Box box {
            get {
                Vector2 a, b;
                localBox(out a, out b);
                Vector3 p = transform.position;
                Vector3 s = transform.lossyScale;
                float x1 = p.x + (a.x + offset.x) * s.x, x2 = p.x + (b.x + offset.x) * s.x;
                float y1 = p.y + (a.y + offset.y) * s.y, y2 = p.y + (b.y + offset.y) * s.y;
                return new Box(System.Math.Min(x1, x2), System.Math.Min(y1, y2), System.Math.Max(x1, x2), System.Math.Max(y1, y2));
            }
        }
    }

    public class BoxCollider2D : Collider2D {

        public Vector2 size = new Vector2(1, 1);

        internal override void localBox(out Vector2 min, out Vector2 max) {
            min = size * -0.5f;
            max = size * 0.5f;
        }
    }

    /// <summary>
    /// Taken as the box around its points.
    /// </summary>
    public class EdgeCollider2D : Collider2D {

        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        internal override void localBox(out Vector2 min, out Vector2 max) {
            min = max = points[0];
            foreach (Vector2 p in points) {
                min = new Vector2(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y));
                max = new Vector2(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y));
            }
        }
    }

    internal struct Box {

        public float minX, minY, maxX, maxY;

        public Box(float minX, float minY, float maxX, float maxY) {
            this.minX = minX;
            this.minY = minY;
            this.maxX = maxX;
            this.maxY = maxY;
        }

        public bool touches(Box o, float margin) {
            return minX <= o.maxX + margin && o.minX <= maxX + margin && minY <= o.maxY + margin && o.minY <= maxY + margin;
        }

        // How far this box must move along each axis to leave the other; false when they don't overlap.
        public bool penetration(Box o, out float px, out float py) {
            px = System.Math.Min(maxX - o.minX, o.maxX - minX);
            py = System.Math.Min(maxY - o.minY, o.maxY - minY);
            return minX < o.maxX && o.minX < maxX && minY < o.maxY && o.minY < maxY;
        }

        public bool holdsCircle(Vector2 c, float radius) {
            float dx = c.x - Mathf.Clamp(c.x, minX, maxX);
            float dy = c.y - Mathf.Clamp(c.y, minY, maxY);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    internal record struct Contact(Collider2D a, Collider2D b, bool trigger);

    public static class Physics2D {

        private const float gravity = -9.81f;
        private const float touchMargin = 0.001f;
        internal static HashSet<Contact> contacts = new HashSet<Contact>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) {
            Collider2D[] found = OverlapCircleAll(point, radius, layerMask);
            return found.Length > 0 ? found[0] : null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) {
            return OverlapCircleAll(point, 0f, layerMask);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) {
            return colliders().FindAll(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.box.holdsCircle(point, radius)).ToArray();
        }

        private static List<Collider2D> colliders() {
            List<Collider2D> found = new List<Collider2D>();
            foreach (GameObject go in Engine.objects) {
                if (go.live) {
                    foreach (Component c in go.components) {
                        Collider2D collider = c as Collider2D;
                        if (collider != null && collider.enabled) {
                            found.Add(collider);
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// One fixed step: move the bodies, push the non-kinematic ones out of solid colliders, then
        /// send the contact messages.
        /// </summary>
        internal static void step() {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> all = colliders();
            Dictionary<Collider2D, Rigidbody2D> bodies = new Dictionary<Collider2D, Rigidbody2D>();
            foreach (Collider2D c in all) {
                bodies[c] = c.body;
            }
            List<Rigidbody2D> moving = new List<Rigidbody2D>();
            foreach (GameObject go in Engine.objects.ToArray()) {
                Rigidbody2D rb = go.live ? go.GetComponent<Rigidbody2D>() : null;
                if (rb != null) {
                    if (!rb.isKinematic) {
                        rb.velocity.y += gravity * rb.gravityScale * dt;
                        moving.Add(rb);
                    }
                    rb.transform.position += (Vector3)(rb.velocity * dt);
                }
            }
            List<Collider2D> solid = all.FindAll(c => !c.isTrigger);
            foreach (Rigidbody2D rb in moving) {
                foreach (Collider2D own in solid.FindAll(c => bodies[c] == rb)) {
                    pushOut(rb, own, solid.FindAll(c => bodies[c] != rb));
                }
            }

            HashSet<Contact> now = new HashSet<Contact>();
            for (int i = 0; i < all.Count; i++) {
                Rigidbody2D rb = bodies[all[i]];
                if (rb == null) {
                    continue;
                }
                Box box = all[i].box;
                for (int j = 0; j < all.Count; j++) {
                    Rigidbody2D other = bodies[all[j]];
                    // A pair of two bodies is taken once, from the first one's side.
                    if (other == rb || (other != null && j < i)) {
                        continue;
                    }
                    // A trigger must overlap; solid colliders touch, as a body resting on a floor.
                    bool trigger = all[i].isTrigger || all[j].isTrigger;
                    float px, py;
                    if (trigger ? box.penetration(all[j].box, out px, out py) : box.touches(all[j].box, touchMargin)) {
                        now.Add(new Contact(all[i], all[j], trigger));
                    }
                }
            }
            HashSet<Contact> before = contacts;
            contacts = now;
            // Enters and exits go first and stays after them, so a body that leaves through one of
            // its colliders while another is still inside ends the step inside.
            foreach (Contact c in now) {
                if (!before.Contains(c)) {
                    tell(c, "Enter");
                }
            }
            foreach (Contact c in before) {
                if (!now.Contains(c) && c.a.gameObject.live && c.b.gameObject.live && c.a.enabled && c.b.enabled) {
                    tell(c, "Exit");
                }
            }
            foreach (Contact c in now) {
                if (before.Contains(c)) {
                    tell(c, "Stay");
                }
            }
        }

        // Larger overlaps first, so a body resting across two floor boxes is lifted by the one it
        // stands on rather than stopped by the seam with the next.
        private static void pushOut(Rigidbody2D rb, Collider2D own, List<Collider2D> others) {
            float px, py;
            List<Collider2D> hits = others.FindAll(o => own.box.penetration(o.box, out px, out py));
            hits.Sort((p, q) => area(own, q).CompareTo(area(own, p)));
            foreach (Collider2D o in hits) {
                Box a = own.box, b = o.box;
                if (!a.penetration(b, out px, out py)) {
                    continue;
                }
                bool below = (a.minY + a.maxY) < (b.minY + b.maxY), left = (a.minX + a.maxX) < (b.minX + b.maxX);
                if (px < py) {
                    rb.transform.position += new Vector3(left ? -px : px, 0);
                    if (left ? rb.velocity.x > 0 : rb.velocity.x < 0) {
                        rb.velocity.x = 0;
                    }
                }
                else {
                    rb.transform.position += new Vector3(0, below ? -py : py);
                    if (below ? rb.velocity.y > 0 : rb.velocity.y < 0) {
                        rb.velocity.y = 0;
                    }
                }
            }
        }

        private static float area(Collider2D own, Collider2D other) {
            float px, py;
            own.box.penetration(other.box, out px, out py);
            return px * py;
        }

        // Trigger messages take the other collider, collision messages a Collision2D; both go to the
        // collider's object and to its body's object where that is another.
        private static void tell(Contact c, string phase) {
            string message = (c.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            tell(c.a, c.b, message, c.trigger);
            tell(c.b, c.a, message, c.trigger);
        }

        private static void tell(Collider2D self, Collider2D other, string message, bool trigger) {
            object argument = trigger ? (object)other : new Collision2D { gameObject = other.gameObject };
            List<GameObject> receivers = new List<GameObject> { self.gameObject };
            Rigidbody2D rb = self.body;
            if (rb != null && rb.gameObject != self.gameObject) {
                receivers.Add(rb.gameObject);
            }
            foreach (GameObject receiver in receivers) {
                foreach (MonoBehaviour behaviour in receiver.GetComponents<MonoBehaviour>()) {
                    Engine.message(behaviour, message, argument);
                }
            }
        }
    }
}
