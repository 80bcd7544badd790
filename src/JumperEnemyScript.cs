/*
 * Controls a ground enemy that walks at constant speed in the direction its x scale faces and hops
 * over obstacles. On each physics step it checks two probe points for terrain, platforms, the
 * player or other enemies, and tests for ground contact. It then sets the horizontal velocity and
 * adds a jump force when blocked, or after travelling a block width without touching a trigger.
 * Touching the player deals damage and briefly makes the enemy a kinematic trigger. Projectile
 * hits lower HP, and death drops an item or a coin.
 */
using UnityEngine;

public class JumperEnemyScript : MonoBehaviour {

    public          int                 HP                                          = 1;
    public          float               damage                                      = 20f;
    public          int                 equipableDropPercentage                     = 40;
    public          float               maxSpeed                                    = 15f;		// The fastest the enemy can travel in the x axis.
    public          float               moveSpeed                                   = 8.6f;
    public          float               jumpForce                                   = 250f;
    public          GameObject[]        onDeathItemDrop;
    public          GameObject          coinDrop;

    private         float               blockSize                                   = 0.64f;
    private         float               groundRadius                                = 0.2f;

    private         Vector3             prevFloorX;
    private         float               distanceWithoutFloor;
    private         Animator            anim;
    private         bool                grounded                                    = true;

    private         bool                jump;
    private         bool                downJump;
    private         Transform           groundCheck;			// A position marking where to check if the enemy is grounded.
    private         Transform           jumpUpCheck;
    private         Transform           frontCheck;
    public          LayerMask           whatIsGround;			// A mask determining what is ground to the character

    void Awake() {

        groundCheck = transform.Find("GroundCheck").transform;
        jumpUpCheck = transform.Find("JumpUpCheck").transform;
        frontCheck = transform.Find("FrontCheck").transform;
        anim = GetComponent<Animator>();

    }

    void Start() {

        flip();
        prevFloorX = transform.position;

    }

    void FixedUpdate() {

        // Cleared on every step, so jump reflects only what the probes find on this step.
        jump = false;

        Collider2D[] jumpUpCollider = Physics2D.OverlapPointAll(jumpUpCheck.position, whatIsGround);
        Collider2D[] frontCollider = Physics2D.OverlapPointAll(frontCheck.position, whatIsGround);

        // A match at either probe sets the flag; several matching colliders just set it again.
        foreach(Collider2D col in jumpUpCollider) {

            if (col.tag == "TerrainFloor" || col.tag == "Platform" || col.tag == "Player" || col.tag == "Enemy") {

                jump = true;

            }

        }

        foreach(Collider2D col in frontCollider) {

            if (col.tag == "TerrainFloor" || col.tag == "Platform" || col.tag == "Player" || col.tag == "Enemy") {

                jump = true;

            }

        }

        // Set up a circular area at the groundcheck position, if it overlaps with a ground tag layer
        // that means the enemy is grounded
        grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);
        // Set animation parameter to the proper value
        anim.SetBool("Grounded", grounded);

        // handleJump and handleWholeAvoid both need grounded and zero vertical velocity, and each
        // sets grounded to false after adding force. So at most one jump force is added per step.
        handleMovement();
        handleJump();
        handleWholeAvoid();

        // Set animation parameter to the proper enemy's velocity
        anim.SetFloat("vSpeed", rigidbody2D.velocity.y);

        if (downJump && grounded) {

            if (rigidbody2D.velocity.y == 0f) {

                anim.SetBool("Grounded", false);

                anim.SetTrigger("StartJump");
                rigidbody2D.AddForce(new Vector2(0f, jumpForce));

                grounded = false;
                downJump = false;

            }

        }

    }

    void handleMovement() {

        float move = 1;

        anim.SetFloat("Speed", Mathf.Abs(move));
        rigidbody2D.velocity = new Vector2(transform.localScale.x * moveSpeed, rigidbody2D.velocity.y);

    }

    void handleJump() {

        // Set animation parameter to the proper enemy's velocity
        anim.SetFloat("vSpeed", rigidbody2D.velocity.y);

        if(grounded && jump) {

            // Zero vertical velocity is required as well, so the jump does not fire while rising
            // or falling with the ground circle still overlapping.
            if (rigidbody2D.velocity.y == 0f) {

                anim.SetBool("Grounded", false);
                rigidbody2D.AddForce(new Vector2(0f, jumpForce));

                grounded = false;
                jump = false;

            }

        }

    }

    void handleWholeAvoid() {

        // Adds the straight-line distance moved since the last step, vertical motion included. At
        // 8.6 units per second, the 0.64 block width is covered in about 0.074 seconds.
        distanceWithoutFloor += Vector3.Distance(prevFloorX, transform.position);

        // The counter resets only when the jump actually fires, so if the enemy is airborne or
        // moving vertically it retries on later steps.
        if (distanceWithoutFloor >= blockSize && grounded) {

            if (rigidbody2D.velocity.y == 0f) {

                distanceWithoutFloor = 0f;

                    anim.SetBool("Grounded", false);
                    rigidbody2D.AddForce(new Vector2(0f, jumpForce));

                    grounded = false;
                    jump = false;

            }

        }

        // The reference position is updated every step, so the next step measures only new
        // movement.
        prevFloorX = transform.position;

    }

    public void flip() {

        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;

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

        // Item chance follows equipableDropPercentage, so 40 gives about 40% item.
        if ((equipableDropPercentage) >= Random.Range(0, 100 + 1)) {

                        // Random.Range with int bounds excludes the maximum, so any element can be
                        // picked and the index stays in range.
                        Instantiate(onDeathItemDrop[Random.Range(0, onDeathItemDrop.Length)], new Vector3(transform.position.x, transform.position.y, -0.17f), Quaternion.identity);

        }
        else {

            Instantiate(coinDrop, new Vector3(transform.position.x, transform.position.y, -0.17f), Quaternion.identity);

        }

        Destroy(gameObject);

    }

    /// <summary>
    /// Entering, staying in or leaving any trigger resets the travelled distance, so the
    /// block-width jump happens only after 0.64 units of movement with no trigger contact.
    /// </summary>
    void OnTriggerEnter2D() {

        distanceWithoutFloor = 0f;

    }


    void OnTriggerStay2D() {

        distanceWithoutFloor = 0f;

    }


    void OnTriggerExit2D() {

        distanceWithoutFloor = 0f;

    }

    void OnCollisionEnter2D(Collision2D col) {

        if (col.gameObject.tag == "Player") {

            PlayerHealth target = col.gameObject.GetComponentInParent<PlayerHealth>();
            target.takeDamage(transform, damage);

            // A trigger collider on a kinematic body gets no collision response, so the player is
            // not pushed and no collision callbacks fire until resetEnemy runs 0.08 seconds later.
            Collider2D collider = GetComponent<Collider2D>();
            collider.isTrigger = true;
            rigidbody2D.isKinematic = true;

            Invoke("resetEnemy", 0.08f);


        }
        else if (col.gameObject.tag == "Projectile") {

            // The shot's damage is applied before the projectile is destroyed. If HP reaches zero,
            // death destroys this enemy in the same call.
            takeDamage(col.gameObject.GetComponent<ShotDamageScript>().getDamage());
            Destroy(col.gameObject);

        }

    }

    /// <summary>
    /// Restores the solid collider and dynamic body, so the enemy collides and responds to gravity
    /// and forces again.
    /// </summary>
    void resetEnemy() {

        Collider2D collider = GetComponent<Collider2D>();
        collider.isTrigger = false;
        rigidbody2D.isKinematic = false;

    }

}
