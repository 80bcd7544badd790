/*
 * A shot that plays its sound and moves along positive x at lightningSpeed. After explosionTimer
 * seconds, or on hitting a TerrainFloor object, it spawns the explosion prefab and is removed.
 */
using UnityEngine;

public class LightningShotScript : MonoBehaviour {

    public AudioClip shootSound;
    public GameObject explosion;
    
    //temps au bout du quel l'exploison se fait
    public float explosionTimer = 2f;

    //vitesse du lazer
    public float lightningSpeed = 10f;

    void Start () {
        AudioSource.PlayClipAtPoint(shootSound, transform.position);
        rigidbody2D.velocity = new Vector2(lightningSpeed, 0);
        // Invoke finds explode by name, so renaming that method silently stops the timed
        // explosion.
        Invoke("explode", explosionTimer);
    }

    //explosion s'il touche le sol
    void OnCollisionEnter2D(Collision2D col) {
        // Every collision spawns an explosion, but only floor hits remove the shot.
        Instantiate(explosion, new Vector3(transform.position.x + 0.5f, transform.position.y, -0.17f), Quaternion.identity);

        if (col.gameObject.tag == "TerrainFloor") {
            Destroy(this.gameObject);
        }
    }

    public void explode() {
        Instantiate(explosion, new Vector3(transform.position.x + 0.5f, transform.position.y, -0.17f), Quaternion.identity);
        Destroy(this.gameObject);
    }
}
