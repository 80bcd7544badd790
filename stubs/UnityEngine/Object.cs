// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform,
// with the members the scripts call and those the start uses to build scenes.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

    /// <summary>
    /// Imitates Unity's Object, GameObject, Component and Transform over Engine's object list; the
    /// comments below mark only where it acts differently from Unity.
    /// </summary>
    public class Object {

        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool dead { get { return destroyed; } }

        /// <summary>
        /// Clones the whole hierarchy of a GameObject, or of a component's GameObject and returns the
        /// component's clone; the clone is live at once.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = source.cloneTree(map);
            foreach (Object copy in map.Values) {
                if (copy is Component) {
                    remapFields((Component)copy, map);
                }
            }
            clone.name = source.name + "(Clone)";
            // The rotation argument is ignored in this stub, so the clone keeps the source's
            // angles, whereas Unity gives the clone the rotation passed in.
            clone.transform.position = position;
            Engine.awaken(clone);
            return component != null ? map[component] : clone;
        }

        public static void Destroy(Object obj) {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t) {
            GameObject go = obj as GameObject;
            if (go != null) {
                // Only a GameObject is destroyed here, and a component passed in is left alone,
                // whereas Unity destroys that component.
                Engine.destroyLater(go, t);
            }
        }

        public static void DontDestroyOnLoad(Object obj) {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects) {
                if (go.live) {
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        private static Dictionary<System.Type, List<FieldInfo>> objectFields = new Dictionary<System.Type, List<FieldInfo>>();

        // References to parts of the cloned hierarchy are pointed at their clones, as Unity does.
        private static void remapFields(Component copy, Dictionary<Object, Object> map) {
            List<FieldInfo> fields;
            if (!objectFields.TryGetValue(copy.GetType(), out fields)) {
                fields = new List<FieldInfo>();
                for (System.Type t = copy.GetType(); t != typeof(Component); t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (typeof(Object).IsAssignableFrom(f.FieldType)) {
                            fields.Add(f);
                        }
                    }
                }
                objectFields[copy.GetType()] = fields;
            }
            foreach (FieldInfo f in fields) {
                Object value = (Object)f.GetValue(copy);
                Object replacement;
                if (!ReferenceEquals(value, null) && map.TryGetValue(value, out replacement)) {
                    f.SetValue(copy, replacement);
                }
            }
        }

        public static implicit operator bool(Object obj) {
            return !ReferenceEquals(obj, null) && !obj.dead;
        }

        public static bool operator ==(Object a, Object b) {
            if (!a || !b) {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }

    public sealed class GameObject : Object {

        public string tag = "Untagged";
        public int layer;
        internal List<Component> components = new List<Component>();
        internal bool prefab;
        internal bool kept;

        public Transform transform { get; private set; }

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Live: in the scene, not destroyed and not part of a prefab.
        /// </summary>
        internal bool live {
            get { return !destroyed && !transform.root.gameObject.prefab; }
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.added(component);
            return component;
        }

        public T GetComponent<T>() {
            foreach (Component c in components) {
                if (c is T) {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>() {
            List<T> found = new List<T>();
            foreach (Component c in components) {
                if (c is T) {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() {
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children) {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        public static GameObject Find(string name) {
            foreach (GameObject go in Engine.objects) {
                // The name is compared whole, whereas Unity's GameObject.Find also takes a path
                // with '/' and walks the hierarchy down it.
                if (go.live && go.name == name) {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Engine.objects.FindAll(go => go.live && go.tag == tag).ToArray();
        }

        internal GameObject cloneTree(Dictionary<Object, Object> map) {
            GameObject clone = new GameObject(name);
            clone.tag = tag;
            clone.layer = layer;
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.eulerAngles = transform.eulerAngles;
            foreach (Component c in components) {
                if (c != transform) {
                    Component copy = c.cloneFor(clone);
                    clone.components.Add(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in transform.children) {
                Transform childClone = child.gameObject.cloneTree(map).transform;
                childClone.parentTransform = clone.transform;
                clone.transform.children.Add(childClone);
            }
            return clone;
        }
    }

    public class Component : Object {

        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal override bool dead { get { return gameObject.destroyed; } }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() {
            return gameObject.GetComponents<T>();
        }

        /// <summary>
        /// A copy with the same field values; components holding mutable objects copy them here.
        /// </summary>
        internal virtual Component cloneFor(GameObject owner) {
            // A shallow copy of every field, private unserialized ones included, so any array or
            // list is shared with the original, whereas Unity copies only serialized fields and
            // gives the clone its own arrays and lists.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {

        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time) {
            Engine.invoke(this, methodName, time);
        }

        internal override Component cloneFor(GameObject owner) {
            MonoBehaviour copy = (MonoBehaviour)base.cloneFor(owner);
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    /// <summary>
    /// Rotation is kept as euler angles only; a child's world position is its parent's position plus
    /// the parent's scale times its local position.
    /// </summary>
    public class Transform : Component {

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Vector3 euler;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 lossyScale {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position {
            get {
                return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
            }
            set {
                if (parentTransform == null) {
                    localPosition = value;
                }
                else {
                    Vector3 offset = value - parentTransform.position;
                    Vector3 scale = parentTransform.lossyScale;
                    localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
                }
            }
        }

        // Kept between 0 and 360, as Unity reports them.
        public Vector3 eulerAngles {
            get { return euler; }
            set { euler = new Vector3(wrap(value.x), wrap(value.y), wrap(value.z)); }
        }

        private static float wrap(float angle) {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }

        public void Rotate(Vector3 eulers) {
            eulerAngles = euler + eulers;
        }

        public Transform Find(string childName) {
            // Only direct children are matched, by whole name, whereas Unity's Transform.Find also
            // follows a path with '/' into deeper descendants.
            return children.Find(c => c.name == childName);
        }

        public void SetParent(Transform newParent) {
            Vector3 world = position;
            if (parentTransform != null) {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null) {
                newParent.children.Add(this);
            }
            position = world;
        }
    }
}
