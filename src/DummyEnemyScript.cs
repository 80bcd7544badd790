using UnityEngine;

/// <summary>
/// Walking enemy that turns at walls and ledges, hurts the player on contact and drops an item or
/// coin on death.
/// </summary>
public class DummyEnemyScript : MonoBehaviour {

    public          int                 HP                                          = 2;
    public          float               damage                                      = 10f;
    public          int                 equipableDropPercentage                     = 40;
    public          float               maxSpeed                                    = 15f;		// The fastest the enemy can travel in the x axis.
    public          float               moveSpeed                                   = 8.6f;
    public          GameObject[]        onDeathItemDrop;
    public          GameObject          coinDrop;

    private         float               blockSize                                   = 0.64f;
    private         float               groundRadius                                = 0.2f;

    private         Vector3             prevFloorX;
    private         float               distanceWithoutFloor;
    private         Animator            anim;
    private         bool                grounded;
    private         Transform           groundCheck;			// A position marking where to check if the enemy is grounded.
    private         Transform           frontCheck;
    private         Transform           backCheck;
    public          LayerMask           whatIsGround;			// A mask determining what is ground to the character

    void Awake() {

        // Requires children named "GroundCheck" and "FrontCheck"; a missing child throws here.
        groundCheck = transform.Find("GroundCheck").transform;
        frontCheck = transform.Find("FrontCheck").transform;
        anim = GetComponent<Animator>();

    }

    void Start() {

        // Flipping once at start makes the enemy walk in the opposite direction to its prefab's
        // facing.
        flip();
        prevFloorX = transform.position;

    }

    void FixedUpdate() {


        // Set up a circular area at the groundcheck position, if it overlaps with a ground tag layer
        // that means the enemy is grounded
        grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);
        // Set animation parameter to the proper value
        anim.SetBool("Grounded", grounded);

        // Any terrain or platform collider at the front point means a wall ahead, so the enemy
        // turns around.
        Collider2D[] collider = Physics2D.OverlapPointAll(frontCheck.position, whatIsGround);

        foreach(Collider2D col in collider) {

            if (col.tag == "TerrainFloor" || col.tag == "Platform") {

                flip();
                break;

            }

        }

        handleMovement();
        handleWholeAvoid();

    }

    void handleMovement() {

        float move = 1;

        anim.SetFloat("Speed", Mathf.Abs(move));
        // The sign of localScale.x sets the direction, so flip() alone reverses the walk; vertical
        // velocity is kept for gravity.
        rigidbody2D.velocity = new Vector2(transform.localScale.x * moveSpeed, rigidbody2D.velocity.y);

    }


    void handleWholeAvoid() {

        // Trigger callbacks reset this counter while something is under the enemy, so it only
        // grows while walking off a floor.
        distanceWithoutFloor += Vector3.Distance(prevFloorX, transform.position);

        // After one block (0.64 units) without contact the enemy turns back, which keeps it from
        // walking off ledges.
        if (distanceWithoutFloor >= blockSize) {

            distanceWithoutFloor = 0f;
            flip();

        }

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

        // Item drops when the roll in 0..100 is at most the percentage, so 40 gives about a 40%
        // item chance; an empty onDeathItemDrop array throws here.
        if ((equipableDropPercentage) >= Random.Range(0, 100 + 1)) {

            // z of -0.17 places the drop in front of the level art.
            Instantiate(onDeathItemDrop[Random.Range(0, onDeathItemDrop.Length)], new Vector3(transform.position.x, transform.position.y, -0.17f), Quaternion.identity);

        }
        else {

            Instantiate(coinDrop, new Vector3(transform.position.x, transform.position.y, -0.17f), Quaternion.identity);

        }

        Destroy(gameObject);

    }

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

            // Colliders become triggers and the body kinematic for 0.08 s so the enemy passes
            // through the player instead of pushing them or hitting again at once.
            Collider2D[] collider = GetComponents<Collider2D>();

            foreach(Collider2D thisCollider in collider) {

                thisCollider.isTrigger = true;
                rigidbody2D.isKinematic = true;

            }

            Invoke("resetEnemy", 0.08f);

        }
        else if (col.gameObject.tag == "Projectile") {

            takeDamage(col.gameObject.GetComponent<ShotDamageScript>().getDamage());
            Destroy(col.gameObject, 0.4f);

        }

    }

    void resetEnemy() {

        Collider2D[] collider = GetComponents<Collider2D>();

        foreach(Collider2D thisCollider in collider) {

            thisCollider.isTrigger = false;
            rigidbody2D.isKinematic = false;

        }

    }

}
