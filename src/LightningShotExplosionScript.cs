/*
 * Plays a sound once, then deals a single round of area damage. Every collider on the Enemy layer
 * within aoeRadius whose rigidbody is tagged Enemy takes aoeDamage through the first of four enemy
 * script types found on it. The object then removes itself one second later.
 */
using UnityEngine;

public class LightningShotExplosionScript : MonoBehaviour {
    public AudioClip soundEffect;

    //Explosion area size
    public float aoeRadius = 5;

    //nb damages
    public int aoeDamage = 1;


    void Start () {
        //play sound
        AudioSource.PlayClipAtPoint(soundEffect, transform.position);

        //get all collider2D object situated in the aoe radius
        //select only the enemies ones
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, aoeRadius, 1 << LayerMask.NameToLayer("Enemy"));
        // The mask is 1 shifted left by the Enemy layer index, so only that layer is searched.
        // Colliders without a rigidbody are skipped below.
        foreach(Collider2D c in cols){
            Rigidbody2D rb = c.rigidbody2D;

            //Apply damage to the concerned enemies
            //get the damages from the collider2d object
            if(rb != null && rb.tag == "Enemy")
            {
                // Each enemy is hit at most once. The first script found in the order Dummy,
                // Spiker, Flyer, Jumper takes the damage.
                DummyEnemyScript dummy = rb.gameObject.GetComponent<DummyEnemyScript>();
                if (dummy != null) {
                    dummy.takeDamage(aoeDamage);
                }
                else {
                    SpikerEnemyScript spiker = rb.gameObject.GetComponent<SpikerEnemyScript>();
                    if (spiker != null) {
                        spiker.takeDamage(aoeDamage);
                    }
                    else {
                        FlyerEnemyScript flyer = rb.gameObject.GetComponent<FlyerEnemyScript>();
                        if (flyer != null) {
                            flyer.takeDamage(aoeDamage);
                        }
                        else {
                            JumperEnemyScript jumper = rb.gameObject.GetComponent<JumperEnemyScript>();
                            if (jumper != null) {
                                jumper.takeDamage(aoeDamage);
                            }
                        }
                    }
                }                
            }
        }
        // Damage is dealt only here in Start, not again while the object lingers.
        Destroy(this.gameObject, 1f); 
    }

}
