using UnityEngine;

[RequireComponent(typeof(PlayerControllerScript))]
public class Runner2DUserControlScript : MonoBehaviour {

    /// <summary>
    /// Filled in Start, because the lowercase awake is not a Unity message and is never called.
    /// </summary>
    private PlayerControllerScript character;
    private bool jump;
    private bool slip;
    private bool shoot;

    void awake () {
        character = GetComponent<PlayerControllerScript>();
    }
    
    void Start () {
        character = GetComponent<PlayerControllerScript>();

        jump = false;
        slip = false;
        shoot = false;
    }

    /*
        update du jump et du slip 
        Pour mobile et PC gérer dans le script CrossPlatformInput
    */
    void Update() {
        // Presses are caught in Update and held until the next FixedUpdate, so a press between
        // physics steps is not lost.
        if (CrossPlatformInput.GetButtonDown("Jump")) {            
            jump = true;
        }
        if (CrossPlatformInput.GetButtonDown("Slip")) {
            slip = true;
        }
        if (CrossPlatformInput.GetButtonDown("Fire1")) {
            shoot = true;
        }
    }

    /* 
        Scripts exécutés quand temps is up (en dehors 
        du rendu graphique, donc réaction physique; méthode de base sinon
    */
    void FixedUpdate() {             
        float h = CrossPlatformInput.GetAxis("Horizontal");

        character.updateMovementInfo(h, jump, slip, shoot);
        // Flags are cleared after each send, so the controller sees a press for exactly one
        // physics step.
        jump = false;
        slip = false;
        shoot = false;
    }
}
