// Stand-in for the Unity engine: the host's side that Unity's player does itself. It keeps the scene's
// objects, calls the scripts' messages by reflection, runs frames and fixed steps, Invokes, Destroys
// and level loads, and takes the input that the start or a test presses.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

    public static class Engine {

        /// <summary>
        /// Scene builders by level index, registered by the start; LoadLevel runs them.
        /// </summary>
        public static Dictionary<int, System.Action> scenes = new Dictionary<int, System.Action>();

        /// <summary>
        /// Layer names, as Unity's project settings hold them; the start names its own layers.
        /// </summary>
        public static string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        /// <summary>
        /// Set by Application.Quit: the start's run ends.
        /// </summary>
        public static bool quit;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Touch> touches = new List<Touch>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static int pendingLevel = -1;

        private static bool building;
        private static List<GameObject> builtObjects = new List<GameObject>();
        private static List<Invocation> invokes = new List<Invocation>();
        private static Dictionary<GameObject, double> destroys = new Dictionary<GameObject, double>();
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        private class Invocation {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        /// <summary>
        /// Empties the world and starts time again, then loads the given level.
        /// </summary>
        public static void begin(int level) {
            foreach (GameObject go in objects) {
                go.destroyed = true;
            }
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            touches.Clear();
            axes.Clear();
            Physics2D.contacts.Clear();
            Input.clear();
            Time.reset();
            quit = false;
            load(level);
        }

        /// <summary>
        /// A prefab: an object for Instantiate to clone, never live itself, nor are its children.
        /// </summary>
        public static GameObject prefab(string name) {
            GameObject go = new GameObject(name);
            go.prefab = true;
            return go;
        }

        public static void press(KeyCode key) { Input.queue("down " + key); }
        public static void release(KeyCode key) { Input.queue("up " + key); }
        public static void press(string button) { Input.queue("down " + button); }
        public static void release(string button) { Input.queue("up " + button); }

        public static void setAxis(string name, float value) {
            axes[name] = value;
        }

        /// <summary>
        /// The touches Input reports from the next frame on, until set again.
        /// </summary>
        public static void setTouches(params Touch[] current) {
            touches = new List<Touch>(current);
        }

        /// <summary>
        /// One frame of dt real seconds: Start, fixed steps with physics, Update, due Invokes, due
        /// Destroys, then a pending level load.
        /// </summary>
        public static void frame(float dt) {
            Input.nextFrame();
            Time.advance(dt);
            while (Time.nextFixedStep()) {
                startNew();
                send("FixedUpdate");
                Physics2D.step();
                Time.inFixedStep = false;
            }
            startNew();
            send("Update");
            runInvokes();
            runDestroys();
            if (pendingLevel >= 0) {
                int level = pendingLevel;
                foreach (GameObject go in objects) {
                    if (!go.transform.root.gameObject.kept) {
                        markDestroyed(go);
                    }
                }
                cleanUp();
                load(level);
            }
        }

        private static void load(int level) {
            pendingLevel = -1;
            Application.loadedLevel = level;
            building = true;
            scenes[level]();
            building = false;
            List<GameObject> built = new List<GameObject>(builtObjects);
            builtObjects.Clear();
            foreach (GameObject go in built) {
                awaken(go);
            }
        }

        internal static void added(Component component) {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null) {
                return;
            }
            if (building) {
                if (!builtObjects.Contains(component.gameObject)) {
                    builtObjects.Add(component.gameObject);
                }
            }
            else if (component.gameObject.live) {
                behaviour.awoken = true;
                message(behaviour, "Awake", null);
            }
        }

        /// <summary>
        /// Awake for every behaviour of a live object and its children; during a scene build it waits
        /// until the whole scene is built.
        /// </summary>
        internal static void awaken(GameObject go) {
            if (building) {
                builtObjects.Add(go);
                return;
            }
            if (!go.live) {
                return;
            }
            foreach (MonoBehaviour behaviour in go.GetComponentsInChildren<MonoBehaviour>()) {
                if (!behaviour.awoken) {
                    behaviour.awoken = true;
                    message(behaviour, "Awake", null);
                }
            }
        }

        private static List<MonoBehaviour> liveBehaviours() {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray()) {
                if (go.live) {
                    foreach (Component c in go.components.ToArray()) {
                        if (c is MonoBehaviour) {
                            found.Add((MonoBehaviour)c);
                        }
                    }
                }
            }
            return found;
        }

        private static void startNew() {
            foreach (MonoBehaviour behaviour in liveBehaviours()) {
                if (behaviour.awoken && !behaviour.started && behaviour.enabled && behaviour.gameObject.live) {
                    behaviour.started = true;
                    message(behaviour, "Start", null);
                }
            }
        }

        private static void send(string name) {
            foreach (MonoBehaviour behaviour in liveBehaviours()) {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.live) {
                    message(behaviour, name, null);
                }
            }
        }

        /// <summary>
        /// Calls a message on one behaviour by its exact name, private methods of base classes too,
        /// passing the argument where the method takes one.
        /// </summary>
        internal static void message(MonoBehaviour target, string name, object argument) {
            MethodInfo method = find(target.GetType(), name);
            if (method == null) {
                return;
            }
            try {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { argument });
            }
            catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static MethodInfo find(System.Type type, string name) {
            string key = type.FullName + ":" + name;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method)) {
                for (System.Type t = type; t != null && method == null; t = t.BaseType) {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (m.Name == name && m.GetParameters().Length <= 1) {
                            method = m;
                        }
                    }
                }
                methods[key] = method;
            }
            return method;
        }

        internal static void invoke(MonoBehaviour target, string method, float delay) {
            if (find(target.GetType(), method) == null) {
                throw new System.MissingMethodException(target.GetType().Name + " has no method " + method + " to Invoke");
            }
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay });
        }

        private static void runInvokes() {
            List<Invocation> due = invokes.FindAll(i => i.due <= Time.time);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Invocation i in due) {
                invokes.Remove(i);
                if (i.target.gameObject.live) {
                    message(i.target, i.method, null);
                }
            }
        }

        internal static void destroyLater(GameObject go, float delay) {
            double due = Time.time + delay;
            double earlier;
            if (!destroys.TryGetValue(go, out earlier) || due < earlier) {
                destroys[go] = due;
            }
        }

        private static void runDestroys() {
            List<GameObject> due = new List<GameObject>();
            foreach (KeyValuePair<GameObject, double> d in destroys) {
                if (d.Value <= Time.time) {
                    due.Add(d.Key);
                }
            }
            foreach (GameObject go in due) {
                destroys.Remove(go);
                markDestroyed(go);
                if (go.transform.parent != null) {
                    go.transform.parent.children.Remove(go.transform);
                }
            }
            if (due.Count > 0) {
                cleanUp();
            }
        }

        private static void markDestroyed(GameObject go) {
            go.destroyed = true;
            foreach (Transform child in go.transform.children) {
                markDestroyed(child.gameObject);
            }
        }

        // Dead objects leave the scene with their pending Invokes, Destroys and contacts.
        private static void cleanUp() {
            objects.RemoveAll(go => go.destroyed);
            invokes.RemoveAll(i => i.target.gameObject.destroyed);
            List<GameObject> gone = new List<GameObject>();
            foreach (GameObject go in destroys.Keys) {
                if (go.destroyed) {
                    gone.Add(go);
                }
            }
            foreach (GameObject go in gone) {
                destroys.Remove(go);
            }
            Physics2D.contacts.RemoveWhere(c => c.a.dead || c.b.dead);
        }
    }
}
