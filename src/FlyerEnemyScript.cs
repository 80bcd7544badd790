/*
 * Drives a flying enemy that moves horizontally at constant speed in the direction its x scale
 * faces. FixedUpdate sets the velocity on every physics step. Collisions with the player send
 * damage to PlayerHealth, and projectile hits go to takeDamage. Once HP reaches zero, death spawns
 * an item or a coin and destroys the enemy. After the enemy hits the player, its collider turns
 * into a trigger for a moment, and resetEnemy turns it back.
 */
using UnityEngine;

public class FlyerEnemyScript : MonoBehaviour {

    public          int                 HP                                          = 1;
    public          float               damage                                      = 30f;
    public          int                 equipableDropPercentage                     = 40;
    public          float               maxSpeed                                    = 15f;		// The fastest the enemy can travel in the x axis.
    public          float               moveSpeed                                   = 8.6f;
    public          GameObject[]        onDeathItemDrop;
    public          GameObject          coinDrop;

    void Start() {

        // Negating the x scale at start reverses the facing, and with it the first direction of
        // travel.
        flip();

    }


    void FixedUpdate() {


        handleMovement();

    }

    void handleMovement() {

        // The sign of localScale.x sets the direction: with a scale of -1 and moveSpeed 8.6, x
        // velocity is -8.6. The y velocity is kept, so vertical motion from physics still applies.
        rigidbody2D.velocity = new Vector2(transform.localScale.x * moveSpeed, rigidbody2D.velocity.y);

    }

    public float getDamage() {

        return damage;

    }

    public void takeDamage(int damage) {

        // Already dead and gone at the end of the frame: later hits in the same frame drop nothing.
        if (HP <= 0) {

            return;

        }

        HP -= damage;
        if (HP <= 0) {

            death();

        }

    }

    void death() {

        // Item chance follows equipableDropPercentage, so 40 gives about 40% item and 60% coin.
        if ((equipableDropPercentage) >= Random.Range(0, 100 + 1)) {

                        // Random.Range with int bounds excludes the maximum, so the index stays
                        // inside the array and can pick any element.
                        Instantiate(onDeathItemDrop[Random.Range(0, onDeathItemDrop.Length)], new Vector3(transform.position.x, transform.position.y, -0.17f), Quaternion.identity);

        }
        else {

            Instantiate(coinDrop, new Vector3(transform.position.x, transform.position.y, -0.17f), Quaternion.identity);

        }

        Destroy(gameObject);

    }

    public void flip() {

        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;

    }

    void OnCollisionEnter2D(Collision2D col) {

        if (col.gameObject.tag == "Player") {

            PlayerHealth target = col.gameObject.GetComponentInParent<PlayerHealth>();
            target.takeDamage(transform, damage);

            // As a trigger, the collider no longer raises collision callbacks, so the player is
            // not hit again at once. resetEnemy restores it 0.08 seconds later.
            Collider2D collider = GetComponent<Collider2D>();
            collider.isTrigger = true;

            Invoke("resetEnemy", 0.08f);


        }
        else if (col.gameObject.tag == "Projectile") {

            takeDamage(col.gameObject.GetComponent<ShotDamageScript>().getDamage());
            // The projectile is removed right after its damage is applied.
            Destroy(col.gameObject);

        }

    }

    void resetEnemy() {

        Collider2D collider = GetComponent<Collider2D>();
        collider.isTrigger = false;

    }


}
