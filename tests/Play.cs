using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the start's scenes and plays them frame by frame at 60 frames a second.
/// </summary>
public static class Play {

    public const float frame = 1f / 60;

    public static void load(int level) {
        Scenes.register();
        Random.seed = 3;
        Engine.begin(level);
    }

    /// <summary>
    /// The game scene with its HomeSpawner off, so that nothing but the runner and the test's own
    /// objects meet on the first stretch of floor.
    /// </summary>
    public static void game() {
        load(1);
        find<HomeSpawner>("HomeSpawner").enabled = false;
    }

    public static void run(float seconds) {
        for (int i = 0; i < System.Math.Round(seconds / frame); i++) {
            Engine.frame(frame);
        }
    }

    /// <summary>
    /// Presses a button and plays on until the runner has had two physics steps to act on it.
    /// </summary>
    public static void press(string button) {
        Engine.press(button);
        run(0.05f);
    }

    public static T find<T>(string name) {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static GameObject runner { get { return GameObject.Find("Character"); } }
    public static PlayerControllerScript controller { get { return find<PlayerControllerScript>("Character"); } }
    public static PlayerHealth health { get { return find<PlayerHealth>("Character"); } }
    public static TerrainSpawnerScript spawner { get { return find<TerrainSpawnerScript>("TerrainSpawner"); } }

    public static GameObject spawn(GameObject prefab, float x, float y) {
        return (GameObject)Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity);
    }

    public static List<GameObject> named(string name) {
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToList();
    }

    public static int played(string clip) {
        return Object.FindObjectsOfType<AudioSource>().Count(s => s.clip != null && s.clip.name == clip);
    }
}

/// <summary>
/// Reads a value after each fixed step, behind the scripts that were on the object before it.
/// </summary>
public class Recorder : MonoBehaviour {

    public System.Func<float> read;
    public List<float> values = new List<float>();

    public static Recorder on(GameObject go, System.Func<float> read) {
        Recorder recorder = go.AddComponent<Recorder>();
        recorder.read = read;
        return recorder;
    }

    void FixedUpdate() {
        values.Add(read());
    }
}
