using UnityEngine;

public class PlayerHealth : MonoBehaviour {
 
    //playersound whenhurt
    public AudioClip hurtClips;

    private float accuHurtEffect;

    public float health = 100;
    public float repeatDamagePeriod = 2;

    //Health bar image (UI) on the top of the screen
    private SpriteRenderer healthBar;

    //number of times the loop will  go as hurtEffect show the player sprite
    //and a red on it -> looped at least 10 times
    private int hurtEffectMax = 9;

    private float lastHitTime;

    //info about the player health bar local Scale
    private Vector3 healthScale;

    //is the player alive?
    private PlayerControllerScript playerControl;

    //is the player hurt :P
    private bool hurt;

    void  Awake(){
        playerControl = GetComponent<PlayerControllerScript>();

        healthBar = GameObject.Find("HealthBar").GetComponent<SpriteRenderer>();

        healthScale = healthBar.transform.localScale;

    }

    //allow the player to fall to the gamefloor without colliding terrains
    //allow to make the falling animation
    //no colliders + disabled controls once the player is not on his feet
    void death() {
        Collider2D[] cols = GetComponents<Collider2D>();
        foreach(Collider2D c in cols) {
            c.isTrigger = true;
        }

        Vector3 playerPos = playerControl.transform.position;
        // Moved 10 toward the camera so it draws in front of the scene while falling.
        playerControl.transform.position = new Vector3(playerPos.x, playerPos.y, playerPos.z - 10);

        playerControl.rigidbody2D.AddForce(new Vector2(-400, 0));

        playerControl.death();

        // The controller is switched off after its death call, so FixedUpdate stops running.
        GetComponent<PlayerControllerScript>().enabled = false;
    }

    /*
        Call when something takes damage from player
        Play sound
        do update healt bar functions -> black spaces on it
        do hurt effect
    */
    public void takeDamage(Transform enemy, float damage) {
        // Damage within repeatDamagePeriod seconds of the last hit is ignored; a period of 2 after
        // a hit at 5 blocks hits until 7.
        if (Time.time > lastHitTime + repeatDamagePeriod && health > 0) {
            health -= damage;
            lastHitTime = Time.time;
            UpdateHealthBar();
            AudioSource.PlayClipAtPoint(hurtClips, transform.position);
            hurtEffect();
        }

        // Outside the guard, so a hit at zero health still ends the run, but only once.
        if (health <= 0 && !playerControl.dead) {
            death();
        }
    }

    /*
        --> looping until times condition is lower to max
        --> show the player sprite with a red color for a limited time
        then show the original sprite for a limited time
        --> loop stop -> set color to his original color
    */
    public void hurtEffect() {
        // Called again by Invoke every 0.1 s, alternating red and white each call.
        if (!hurt) {
            toRedSprite();
            hurt = !hurt;
        }
        else {
            toWhiteSprite();
            hurt = !hurt;
        }

        if (accuHurtEffect < hurtEffectMax) {
            Invoke("hurtEffect", 0.1f);
            accuHurtEffect++;
        }

        else {
            accuHurtEffect = 0;
            toWhiteSprite();
            Color myColor = playerControl.spriteRenderer.color;
            myColor.a = 1;
            playerControl.spriteRenderer.color = myColor;
            hurt = false;
        }
    }

    //transform the sprite color to a red one
    private void toRedSprite() {
        Color myColor= playerControl.spriteRenderer.color;
        myColor.a = 0.6f;
        // Color channels are clamped to 0 to 1, so 150 and 255 act as full intensity.
        myColor.r = 150;
        myColor.b = 0;
        myColor.g = 0;
        playerControl.spriteRenderer.color = myColor;
    }

    //transform the sprite color to a white one
    private void toWhiteSprite() {
        Color myColor= playerControl.spriteRenderer.color;
        myColor.r = 255;
        myColor.b = 255;
        myColor.g = 255;
        playerControl.spriteRenderer.color = myColor;
    }

    //Change the healthbar color and the Scale selon the damages taken
    public void UpdateHealthBar() {
        // Health is clamped at 0 so the bar scale never goes negative.
        if(health < 0) {
            health = 0;
        }
        // With health 100 the bar is green at full width; at 40 it is 60 percent toward red at 0.4
        // width.
        healthBar.material.color = Color.Lerp(Color.green,Color.red, 1-(health * 0.01f));
        healthBar.transform.localScale = new Vector3(healthScale.x * health * 0.01f , healthScale.y, healthScale.z);
    }
}
