// Stand-in for the Unity engine: audio, animator, renderers, particles and sprites, which keep the
// values the scripts set so that a run can see them; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine {

    public class AudioClip : Object {

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour {

        public AudioClip clip;
        public bool isPlaying;

        public void Stop() {
            isPlaying = false;
        }

        /// <summary>
        /// Leaves a live "One shot audio" object holding the clip, removed after the clip's length.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.isPlaying = true;
            Destroy(go, clip.length);
        }
    }

    /// <summary>
    /// Keeps its parameters; a trigger reads as a bool that stays set.
    /// </summary>
    public class Animator : Behaviour {

        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { bools[name] = true; }

        public float GetFloat(string name) {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public bool GetBool(string name) {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        internal override Component cloneFor(GameObject owner) {
            Animator copy = (Animator)base.cloneFor(owner);
            copy.floats = new Dictionary<string, float>(floats);
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public class Material {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component {

        public bool enabled = true;
        private Material ownMaterial;

        // Each renderer has its own material, as Unity's renderer.material gives.
        public Material material {
            get { return ownMaterial ?? (ownMaterial = new Material()); }
        }

        internal override Component cloneFor(GameObject owner) {
            Renderer copy = (Renderer)base.cloneFor(owner);
            if (ownMaterial != null) {
                copy.ownMaterial = new Material { color = ownMaterial.color, mainTextureOffset = ownMaterial.mainTextureOffset };
            }
            return copy;
        }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object {
    }

    public class ParticleEmitter : Component {
        public bool emit = true;
    }
}
