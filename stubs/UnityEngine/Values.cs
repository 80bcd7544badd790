// Stand-in for the Unity engine: the value types, Mathf, Random and the attributes the scripts use.
namespace UnityEngine {

    public struct Vector2 {

        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public override string ToString() {
            return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")";
        }
    }

    public struct Vector3 {

        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0) {
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        public static Vector3 Scale(Vector3 a, Vector3 b) {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static float Distance(Vector3 a, Vector3 b) {
            Vector3 d = a - b;
            return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            t = Mathf.Clamp01(t);
            return a + (b - a) * t;
        }

        public override string ToString() {
            return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")";
        }
    }

    /// <summary>
    /// This Quaternion has no fields, so it holds no rotation and identity is an empty value;
    /// Unity's Quaternion has x, y, z and w, and its identity is (0, 0, 0, 1).
    /// </summary>
    public struct Quaternion {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color {

        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }

        public static Color Lerp(Color a, Color b, float t) {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public struct Rect {

        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }

        public bool Contains(Vector2 point) {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }

    public static class Mathf {

        public static float Abs(float f) {
            return System.Math.Abs(f);
        }

        public static float Clamp(float value, float min, float max) {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value) {
            return Clamp(value, 0, 1);
        }

        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Clamp01(t);
        }

        public static float MoveTowards(float current, float target, float maxDelta) {
            if (Abs(target - current) <= maxDelta) {
                return target;
            }
            return current + (target > current ? maxDelta : -maxDelta);
        }
    }

    public static class Random {

        private static System.Random generator = new System.Random();

        public static int seed {
            // Seeding builds a System.Random, so a seed gives that class's sequence and not the
            // numbers Unity's Random would give for the same seed.
            set { generator = new System.Random(value); }
        }

        /// <summary>
        /// Max is excluded; with min above max the result lies above max and up to min, so
        /// Range(5, 1) gives 2 to 5.
        /// </summary>
        public static int Range(int min, int max) {
            if (min <= max) {
                return min == max ? min : generator.Next(min, max);
            }
            return generator.Next(max, min) + 1;
        }

        /// <summary>
        /// Both ends are included.
        /// </summary>
        public static float Range(float min, float max) {
            return min + (max - min) * (generator.Next(0x1000001) / (float)0x1000000);
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HideInInspector : System.Attribute {
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : System.Attribute {
        /// <summary>
        /// The type argument is dropped and stored nowhere; Unity's attribute keeps the type, and
        /// Unity adds the named component to the object along with the script.
        /// </summary>
        public RequireComponent(System.Type type) {
        }
    }
}
