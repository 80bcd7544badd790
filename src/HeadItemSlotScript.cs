/*
 * Passes the player's movement and combat state to the Animator on the head item slot, so the
 * equipped head item animates with the character.
 */
using UnityEngine;

public class HeadItemSlotScript : MonoBehaviour {

    private Animator        anim;

    void Awake() {

        anim = GetComponent<Animator>();

    }

    /// <summary>
    /// Sets all five parameters on every call; the slip argument drives the Animator parameter
    /// named Surf.
    /// </summary>
    public void updateItemState(float speed, float vSpeed, bool grounded, bool slip, bool skySurf) {

        anim.SetFloat("Speed", speed);
        anim.SetFloat("vSpeed", vSpeed);
        anim.SetBool("Grounded", grounded);
        anim.SetBool("SkySurf", skySurf);
        anim.SetBool("Surf", slip);

    }

    public void shoot() {

        anim.SetTrigger("Shoot");

    }

    public void death() {

        anim.SetBool("Death", true);

    }

}
