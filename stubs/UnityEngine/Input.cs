// Stand-in for the Unity engine: Time, Input and Application, fed and stepped by Engine.
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>
    /// Game time is scaled by timeScale; inside FixedUpdate time and deltaTime are the fixed step's.
    /// </summary>
    public static class Time {

        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        internal static bool inFixedStep;
        private static double frameTime;
        private static double fixedTime;
        private static float frameDelta;

        public static float time { get { return (float)(inFixedStep ? fixedTime : frameTime); } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

        internal static void reset() {
            frameTime = fixedTime = frameDelta = 0;
            timeScale = 1f;
            inFixedStep = false;
        }

        internal static void advance(float dt) {
            frameDelta = dt * timeScale;
            frameTime += frameDelta;
        }

        // Fixed steps catch up with the frame's time.
        internal static bool nextFixedStep() {
            if (fixedTime + fixedDeltaTime > frameTime + 1e-6) {
                return false;
            }
            fixedTime += fixedDeltaTime;
            inFixedStep = true;
            return true;
        }
    }

    public enum KeyCode { None, Escape, P, Space, LeftControl }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public int fingerId;
        public Vector2 position;
        public float deltaTime;
        public TouchPhase phase;
    }

    /// <summary>
    /// A Down or Up reads true for exactly the frame after Engine was told of it.
    /// </summary>
    public static class Input {

        private static HashSet<string> queued = new HashSet<string>();
        private static HashSet<string> current = new HashSet<string>();

        internal static void queue(string inputEvent) {
            queued.Add(inputEvent);
        }

        internal static void nextFrame() {
            HashSet<string> last = current;
            current = queued;
            queued = last;
            queued.Clear();
        }

        internal static void clear() {
            queued.Clear();
            current.Clear();
        }

        public static bool GetKeyUp(KeyCode key) {
            return current.Contains("up " + key);
        }

        public static bool GetButtonDown(string buttonName) {
            return current.Contains("down " + buttonName);
        }

        public static float GetAxis(string axisName) {
            float value;
            return Engine.axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static Touch[] touches { get { return Engine.touches.ToArray(); } }
    }

    public static class Application {

        public static int loadedLevel { get; internal set; }

        /// <summary>
        /// The level is loaded at the end of the current frame, before the next one.
        /// </summary>
        public static void LoadLevel(int index) {
            Engine.pendingLevel = index;
        }

        public static void Quit() {
            Engine.quit = true;
        }
    }
}
