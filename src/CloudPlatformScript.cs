using UnityEngine;

/// <summary>
/// Lets the player pass up through a cloud platform and land on it later.
/// </summary>
public class CloudPlatformScript : MonoBehaviour {

    //collider that when the game starts, need to be true so that the player can't fall to the ground
    private EdgeCollider2D col;

	void Start () {
        col = GetComponent<EdgeCollider2D>();
	}
	
	void Update () {
	}


    //allow the player to pass through the terrain part
    //by disabling the collider2D while the player is on
    //the triggering tag
    //reset the collider once the player flies above the cloud platform
    void OnTriggerEnter2D(Collider2D other) {
        // The edge collider goes off while the player is inside the trigger, so the platform can
        // be passed from below.
        if (other.gameObject.tag == "Player") {
            col.enabled = false;
        }
    }
    void OnTriggerStay2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            col.enabled = false;
        }
    }
    /// <summary>
    /// The collider comes back only on exit, so the player must leave the trigger area before it
    /// can be stood on again.
    /// </summary>
    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            col.enabled = true;
        }
    }
}
