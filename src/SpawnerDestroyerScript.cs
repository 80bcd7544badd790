using UnityEngine;

//destroy the spawner object (and not the whole group) once it goes through the ennemies killer
public class SpawnerDestroyerScript : MonoBehaviour {

    //with its trigger
    void OnTriggerEnter2D(Collider2D col) {
        if (col.gameObject.tag == "SpawnerTrigger") {
            // The trigger is usually a child of the spawner, so the parent is destroyed; a trigger
            // without a parent destroys only itself.
            if (col.gameObject.transform.parent) {
                Destroy(col.gameObject.transform.parent.gameObject);
            }
            else {
                Destroy(col.gameObject);
            }
        }
    }
}
