/*
 * Runs a hidden enemy that stays non-solid until the player enters its trigger, then plays an
 * appear animation and becomes solid. When it then collides with the player it deals damage, turns
 * back into triggers and plays a disappear animation half a second later. Projectile collisions
 * lower HP, and death spawns an item or a coin before destroying the object. isActive makes the
 * appear step run only on the first player entry.
 */
using UnityEngine;

public class SpikerEnemyScript : MonoBehaviour {

    public          int                 HP                                          = 1;
    public          float               damage                                      = 30f;
    public          int                 equipableDropPercentage                     = 40;
    public          GameObject[]        onDeathItemDrop;
    public          GameObject          coinDrop;

    private         Animator            anim;
    private         bool                isActive = false;

    void Start() {

        // Both colliders start as triggers, so the player passes through and only OnTriggerEnter2D
        // reacts. The object needs at least two Collider2D components.
        anim = GetComponent<Animator>();
        Collider2D[] collider = GetComponents<Collider2D>();
        collider[0].isTrigger = true;
        collider[1].isTrigger = true;
        // Negating the x scale at start mirrors the sprite.
        flip();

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

        // Roll at or below the percentage drops an item, so 40 gives about 40% item.
        if ((equipableDropPercentage) >= Random.Range(0, 100 + 1)) {

            // Random.Range with int bounds excludes the maximum, so any element can be picked and
            // the index stays in range.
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

    void OnTriggerEnter2D(Collider2D col) {

        // isActive is never cleared, so the appear animation and the solid colliders happen on the
        // first player entry only.
        if ((col.tag == "Player") && (!isActive)) {

            anim.SetTrigger("Appear");
            Collider2D[] collider = GetComponents<Collider2D>();
            collider[0].isTrigger = false;
            collider[1].isTrigger = false;
            isActive = true;

        }

    }

    void OnCollisionEnter2D(Collision2D col) {

        if (col.gameObject.tag == "Player") {

            PlayerHealth target = col.gameObject.GetComponentInParent<PlayerHealth>();
            target.takeDamage(transform, damage);

            // Both colliders become triggers again, and because isActive stays true, a later
            // player entry does not make them solid again.
            Collider2D[] collider = GetComponents<Collider2D>();
            collider[0].isTrigger = true;
            collider[1].isTrigger = true;

            // The disappear animation is delayed by 0.5 seconds after the hit.
            Invoke("disappear", 0.5f);

        }
        else if (col.gameObject.tag == "Projectile") {

            takeDamage(col.gameObject.GetComponent<ShotDamageScript>().getDamage());
            Destroy(col.gameObject);

        }

    }

    /// <summary>
    /// Only fires the Animator trigger; the colliders and the object are left unchanged.
    /// </summary>
    void disappear() {

        anim.SetTrigger("Disappear");

    }

}
