using UnityEngine;

public class FireShotScript : MonoBehaviour {

    public AudioClip shootSound;
    public GameObject explosion;
    
    //temps avant une explosion
    public float explosionTimer = 2f;
    //Speed for the shot
    public float fireSpeed = 10f;

    void Start () {
        //Play the sound, add speed to the shot sprite and destroy it after an amount of time
        AudioSource.PlayClipAtPoint(shootSound, transform.position);
        rigidbody2D.velocity = new Vector2(fireSpeed, 0);
        // A shot that hits nothing is removed after explosionTimer seconds without exploding.
        Destroy(this.gameObject, explosionTimer);
    }

    //when the shot collides something: explosion
    void OnCollisionEnter2D(Collision2D col) {
        // Every collision spawns an explosion, but only the floor removes the shot, so it can
        // explode more than once.
        Instantiate(explosion, new Vector3(transform.position.x + 0.5f, transform.position.y, -0.17f), Quaternion.identity);


        //si elle collide le sol
        if (col.gameObject.tag == "TerrainFloor") {
            Destroy(this.gameObject);
        }
    }
    
    //public methods when the scripts needs to call explosions
    public void explode() {
        Instantiate(explosion, new Vector3(transform.position.x + 0.5f, transform.position.y, -0.17f), Quaternion.identity);
        Destroy(this.gameObject);
    }
}
