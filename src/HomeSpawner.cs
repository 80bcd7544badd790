/*
 * Spawns the enemy prefab at this position at start. Each spawn then schedules the next after a
 * random delay between spawnMin and spawnMax seconds.
 */
using UnityEngine;

public class HomeSpawner : MonoBehaviour {

    public GameObject   enemy;
    public float        spawnMin = 5f;
    public float        spawnMax = 10f;

    void Start () {

        Spawn();

    }

    void Spawn () {

        Instantiate(enemy, transform.position, Quaternion.identity);

        // Rescheduling from inside Spawn keeps spawning going for as long as this object exists.
        Invoke("Spawn", Random.Range(spawnMin, spawnMax));

    }

}
