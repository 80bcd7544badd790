using UnityEngine;

/// <summary>
/// Drives the runner each physics step from input pushed in by updateMovementInfo; the whole step
/// is skipped once dead is set.
/// </summary>
public class PlayerControllerScript : MonoBehaviour {

    //Different items status theirs slot (included the slot for no item)
    public enum BodyItems {BLACKCOAT, GOLDEN_ARMOR, EMPTY}
    /// <summary>
    /// Cast to int to index headItems, so the array must follow this order.
    /// </summary>
    public enum HeadItems {BLACK_HAT, HORN_HELM, GOLDEN_HELM, ROMAN_HELM, EMPTY}
    /// <summary>
    /// Enum order is used as an index into attacks, so it must match that array's element order.
    /// </summary>
    public enum AttackType {FIRE_SHOT, LIGHTNING_SHOT, EMPTY}

    [HideInInspector] public bool dead = false;
    public GameObject scoreHolder;

    public AudioClip deathSound;

    //body items list
    public GameObject[] bodyItems;
    private Transform bodyItemSlot;
    private GameObject bodyItemEquiped;
    private BodyItemSlotScript bodyItemScript;
    private bool isBodyEquiped;

    //head items list
    public GameObject[] headItems;
    private Transform headItemSlot;
    private GameObject headItemEquiped;
    private HeadItemSlotScript headItemScript;
    private bool isHeadEquiped;

    //animation
    [HideInInspector]
    public SpriteRenderer spriteRenderer;
    private Animator anim;
    private Collider2D[] col;

    [HideInInspector]
    public bool disableJump;

    //saut
    private bool doubleJump;
    public Transform groundCheck;
    bool grounded = true;
    float groundRadius = 0.1f;
    public LayerMask whatIsGround; 
    public float jumpForce = 500;
    public AudioClip jumpSound;

    //slip
    [HideInInspector]
    public bool slipping;
    private float slipCountdown;

    [HideInInspector]
    public bool jumpPressed = false;
    [HideInInspector]
    public bool slipPressed = false;

    //movement mobile ou PC
    private float move;

    //movement speed
    public float maxSpeed = 10;
    public float moveSpeed = 4;
    private bool facingRight = true;
    public float slipForce = 100;
    public float slipTime = 0.5f;

    //skysurf
    [HideInInspector]
    public bool skySurf;
    private float skySurfCountdown;
    public float skySurfMove = 10f;
    public float skySurfTime = 0.5f;
    private float prevMoveSpeed;
    private bool disableSkySurf;

    //shoot
    public GameObject[] attacks;
    private AttackType currentAttack;
    //boutton press or not
    private bool shootPressed;
    //shot emiting
    private bool shoot;
    //last shoot time -> rate of fire
    private float lastShootTime;

    //smoke when dying
    public ParticleEmitter smokeCloud;

    //particules systems
    private ParticleEmitter onJumpParticules;
    private ParticleEmitter onSlipParticules;
    private ParticleEmitter onSkySurfParticules;
    private SpriteRenderer animSkySurfRenderer;

    //Background objects
    private BackgroundScrollScript[] backgrounds;

    //UI item slots
    private ItemBarManagerScript itemBarUI;

    /// <summary>
    /// Every GameObject.Find here throws at startup if the named scene object is missing or lacks
    /// the component.
    /// </summary>
    void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        col = GetComponents<Collider2D>();
        onJumpParticules = GameObject.Find("FireJump").GetComponent<ParticleEmitter>();
        onSlipParticules = GameObject.Find("Sparks").GetComponent<ParticleEmitter>();
        onSkySurfParticules = GameObject.Find("SkySurf").GetComponent<ParticleEmitter>();
        bodyItemSlot = GameObject.Find("BodyItemSlot").transform;
        headItemSlot = GameObject.Find("HeadItemSlot").transform;
        backgrounds = GameObject.Find("MovingBackground_Night").GetComponentsInChildren<BackgroundScrollScript>();
        itemBarUI = GameObject.Find("ItemBar").GetComponent<ItemBarManagerScript>();
    }

    void Start () {
        onJumpParticules.emit = false;
        onSlipParticules.emit = false;
        onSkySurfParticules.emit = false;
        // This already updates the item bar, so the next call sets the same attack twice.
        onAttackEquiped(AttackType.FIRE_SHOT);
        itemBarUI.onUIAttackEquipped(AttackType.FIRE_SHOT);
        itemBarUI.onUIBodyItemUnequip();
        itemBarUI.onUIHeadItemUnequip();
    }

    /* 
        Scripts exécutés quand temps is up (en dehors 
        du rendu graphique, donc réaction physique; méthode de base sinon
    */
    void FixedUpdate() {
        if (!dead) {
            // Grounded is read fresh each step before jump, slip and sky surf, which all branch on
            // it.
            grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);
            anim.SetBool("Grounded", grounded);

            handleMovement();

            if (!disableJump) {
                handleJump();
            }
            handleSlip();

            anim.SetBool("Surf", slipping);

            handleSkySurf();
            anim.SetBool("SkySurf", skySurf);

            handleShoot();

            if (isBodyEquiped) {
                // Items mirror the player's state every step so their own animations stay in sync.
                bodyItemScript.updateItemState(Mathf.Abs(move), rigidbody2D.velocity.y, grounded, slipping, skySurf);
            }
            if (isHeadEquiped) {
                headItemScript.updateItemState(Mathf.Abs(move), rigidbody2D.velocity.y, grounded, slipping, skySurf);
            }
            
            // Landing re-arms both the double jump and the single sky surf allowed per airtime.
            if (grounded) {
                doubleJump = false;
                disableSkySurf = false;
            }

            if (rigidbody2D.velocity.y > 0 && !grounded && !slipping) {
                onJumpParticules.emit = true;
            }
            else {
                onJumpParticules.emit = false;
            }
        }
    }

    void Update() {
        scrollBackground();
    }


    private void scrollBackground() {
        foreach (BackgroundScrollScript b in backgrounds) {
            b.scroll(move);
        }
    }

    /// <summary>
    /// Horizontal input is ignored and move is forced to 1, so the character always runs right and
    /// never flips.
    /// </summary>
    public void updateMovementInfo(float horizontal, bool jump, bool slip, bool shoot) {
        jumpPressed = jump;
        slipPressed = slip;
        shootPressed = shoot;

        move = 1;
    }

    public float getMove() {
        return move;
    }

    //Défini la vitesse de déplacment du player
    private void handleMovement() {
        anim.SetFloat("Speed", Mathf.Abs(move));
        //selon la référence du player, réalise un flip si la valeur de déplacment est négative
        rigidbody2D.velocity = new Vector2(transform.localScale.x * moveSpeed, rigidbody2D.velocity.y);

        if (move > 0 && !facingRight){
            FlipCharacter();
        }
        else if (move < 0 && facingRight){         
            FlipCharacter();
        }
    }

    //effectue un saut si le player n'est pas déjà sauté l'ensemble du courant
    //permet un double saut
    private void handleJump() {  
        anim.SetFloat("vSpeed", rigidbody2D.velocity.y);

        // Grounded or not yet double jumped; jumpPressed stays true only for the one step it was
        // sent.
        if ((grounded || !doubleJump) && jumpPressed) {
            anim.SetBool("Grounded", false);
                
            // Zeroing vertical speed first makes every jump reach the same height whether the body
            // was rising or falling.
            rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
            //allow only one double jump
            if (!grounded) {
                doubleJump = true;
            }

            //Second jump
            if (doubleJump) {
                // The second jump is 80 weaker: 500 gives 420.
                rigidbody2D.AddForce(new Vector2(0, jumpForce -80));
            }
            //First jump
            else {
                rigidbody2D.AddForce(new Vector2(0, jumpForce));
            }

            AudioSource.PlayClipAtPoint(jumpSound, transform.position);

            //stop the slip if the player jump: handleSlip ends it on this step
            if (slipping) {
                onSlipParticules.particleEmitter.emit = false;
                slipCountdown = 0;
            }
        }
    }

    //rescale collider and start countdown
    private void handleSlip() {
        // A slide starts only on the ground and never while sky surfing or already sliding.
        if(!slipping && grounded && slipPressed && !skySurf) {
            slipping = true;
            anim.SetBool("Surf", true);

            slipCountdown = slipTime;

            // The second collider is turned off for the slide and turned back on when the
            // countdown ends; this relies on col having at least two colliders.
            col[1].enabled = false;

            onSlipParticules.particleEmitter.emit = true;
        }
        if (slipping) {            
            // Time.deltaTime inside FixedUpdate returns the fixed step, so the countdown follows
            // physics time.
            slipCountdown -= Time.deltaTime;
            if (slipCountdown <= 0) {
                slipping = false;
                col[1].enabled = true;

                onSlipParticules.particleEmitter.emit = false;
            }
        }
    }

    //player is allow to stay in the air for a short moment
    private void handleSkySurf () {
        // The same Slip button starts a sky surf when in the air; disableSkySurf limits it to one
        // per airtime.
        if (!grounded && slipPressed && !slipping && !skySurf && !disableSkySurf) {       
            rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
            rigidbody2D.gravityScale = 0;

            // The run speed is saved here and restored when the surf ends, so increasePlayerSpeed
            // calls made meanwhile are lost.
            prevMoveSpeed = moveSpeed;
            moveSpeed = skySurfMove;

            skySurf = true;
            // The -40 tilt is undone by the +40 at the end; both rotations must stay paired.
            transform.Rotate(new Vector3(0f, 0f, -40f));
            anim.SetBool("SkySurf", true);
            skySurfCountdown = skySurfTime;
            // Jumping is blocked for the whole surf and released when it ends.
            disableJump = true;

            onSkySurfParticules.emit = true;

            disableSkySurf = true;
        }

        if (skySurf) {
            skySurfCountdown -= Time.deltaTime;

            if (skySurfCountdown <= 0) {
                transform.Rotate(new Vector3(0f, 0f, 40f));
                rigidbody2D.gravityScale = 1;
                skySurf = false;
                disableJump = false;
                moveSpeed = prevMoveSpeed;

                onSkySurfParticules.emit = false;
            }
        }
    }

    //attack system
    private void handleShoot() {

        // The shoot flag forbids two shots on consecutive steps even when the rate would allow it.
        if(canShoot() && shootPressed && !shoot && !skySurf && !slipping) {
            shoot = true;

            anim.SetTrigger("Shoot");

            // Enum value indexes attacks, so FIRE_SHOT is element 0 and LIGHTNING_SHOT element 1.
            Instantiate(attacks[(int)currentAttack], new Vector3(transform.position.x + 0.5f, transform.position.y + 0.1f, -0.17f), Quaternion.identity);
            
            lastShootTime = Time.time;

            if (isBodyEquiped) {
                bodyItemScript.shoot();
            }
            if (isHeadEquiped) {
                headItemScript.shoot();
            }
        }

        else {
            shoot = false;
        }
    }

    //rate of fire selon le type du lazer
    private bool canShoot() {
        // Any other attack type keeps rate 0 and may fire every allowed step.
        float rate = 0f;

        if (currentAttack == AttackType.FIRE_SHOT) {
            rate = 0.1f;
        }

        else if (currentAttack == AttackType.LIGHTNING_SHOT) {
            rate = 0.4f;
        }

        // With FIRE_SHOT fired at time 3.0, the next shot is possible from 3.1; with
        // LIGHTNING_SHOT, from 3.4.
        return (Time.time >= lastShootTime + rate);
    }

    //methode pour flip le sprite du player
    private void FlipCharacter() {
        facingRight = !facingRight;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }

    /*
        réalise les opérations nécessaires quand le player meurt
        cannot move anymore
        no collider anymore
        Play death animation
        and let the player fall
        + smoke cloud
    */
    public void death() {
        audio.Stop();
        AudioSource.PlayClipAtPoint(deathSound, transform.position);
        
        anim.SetBool("Death", true);

        Instantiate(smokeCloud, new Vector3(transform.position.x, transform.position.y), Quaternion.identity);
        dead = true;
        // A sky surf that is cut short leaves gravity off and the tilt on; the dead runner must fall.
        rigidbody2D.gravityScale = 1;
        if (skySurf) {
            transform.Rotate(new Vector3(0f, 0f, 40f));
        }

        //bullet time
        Time.timeScale = 0.2f;

        onJumpParticules.emit = false;
        onSkySurfParticules.emit = false;

        if (isBodyEquiped) {
            bodyItemScript.death();
        }
        if (isHeadEquiped) {
            headItemScript.death();
        }

        //go to gameover scene once time is up
        Invoke("goToGameOver", 0.5f);
    }

    //ajoute plus de vitesse au moteur d la course
    public void increasePlayerSpeed() {
        // The check happens before adding, so speed can end up to 0.1 above maxSpeed.
        if (moveSpeed < maxSpeed) {
            moveSpeed += 0.1f;
        }
    }

    //permet de transmetre le score au gameover et de passer à la scene
    private void goToGameOver() {
        // Keeps the score object alive through the level load so the game-over scene can read it.
        DontDestroyOnLoad(scoreHolder);
        Application.LoadLevel(2);
    }

    //creation de la nouvelle instance et update du script de l'itemSlot -> gestion de l'état du body
    public void onBodyItemEquiped(BodyItems what) {
        // Any item already worn is destroyed first, so only one body item is ever kept.
        if (bodyItemEquiped != null) {
            bodyItemScript = null;
            Destroy(bodyItemEquiped);
        }

        // The item is placed 0.1 nearer the camera than the slot so it draws over the body.
        bodyItemEquiped = Instantiate(bodyItems[(int)what], new Vector3(bodyItemSlot.position.x, bodyItemSlot.position.y, bodyItemSlot.position.z - 0.1f), Quaternion.identity) as GameObject;
        bodyItemEquiped.transform.SetParent(bodyItemSlot);
        bodyItemScript = bodyItemEquiped.GetComponent<BodyItemSlotScript>();

        
        isBodyEquiped = true;
        itemBarUI.onUIBodyItemEquipped(what);
    }

    //unequip
    public void onBodyItemUnequip() {
        bodyItemScript = null;
        Destroy(bodyItemEquiped);
        isBodyEquiped = false;
        itemBarUI.onUIBodyItemUnequip();
    }

    //même que pour le body
    public void onHeadItemEquiped(HeadItems what) {
        if (headItemEquiped != null) {
            headItemScript = null;
            Destroy(headItemEquiped);
        }
        // These two helmets get their own offsets on the slot; all other head items go at the slot
        // origin.
        if (what == HeadItems.ROMAN_HELM) {
            headItemEquiped = Instantiate(headItems[(int)what], new Vector3(headItemSlot.position.x, headItemSlot.position.y + 0.25f , headItemSlot.position.z - 0.1f), Quaternion.identity) as GameObject;
        }
        else if (what == HeadItems.HORN_HELM) {
            headItemEquiped = Instantiate(headItems[(int)what], new Vector3(headItemSlot.position.x + 0.005f, headItemSlot.position.y + 0.26f , headItemSlot.position.z - 0.1f), Quaternion.identity) as GameObject;
        }
        else {
            headItemEquiped = Instantiate(headItems[(int)what], new Vector3(headItemSlot.position.x, headItemSlot.position.y, headItemSlot.position.z - 0.1f), Quaternion.identity) as GameObject;
        }
        
        headItemEquiped.transform.SetParent(headItemSlot);
        headItemScript = headItemEquiped.GetComponent<HeadItemSlotScript>();
        isHeadEquiped = true;
        itemBarUI.onUIHeadItemEquipped(what);
    }

    //unequip
    public void onHeadItemUnequip() {
        headItemScript = null;
        Destroy(headItemEquiped);
        isHeadEquiped = false;
        itemBarUI.onUIHeadItemUnequip();
    }

    //change l'état de l'attack -> switch du type de lazer selon le powerup attrapé
    public void onAttackEquiped(AttackType atk) {
        currentAttack = atk;
        itemBarUI.onUIAttackEquipped(atk);
    }

    //défini le retour d'un normal attack
    public void onAttackUnequip() {
        currentAttack = AttackType.FIRE_SHOT;
        itemBarUI.onUIAttackEquipped(AttackType.FIRE_SHOT);
    }
}
