using UnityEngine;

/// <summary>
/// Health pack that heals the player on touch, then removes itself.
/// </summary>
public class HealthPickup : MonoBehaviour
{
    public float healthBonus;     // Set the number of hitpoints that this health pack will restore.
    public AudioClip collect;     // Drag the PickUp SoundEffect_01 sound file here.


    //When the player enters the trigger collider attached to the health pack...
    void OnTriggerEnter2D(Collider2D other)
    {
        // The PlayerHealth component must be on the same object as the player's collider, not on a
        // parent.
        if (other.tag == "Player")
        {
            PlayerHealth health = other.GetComponent<PlayerHealth>();     // Get player's current health "bar". (accesses the script itself, not the returned value)
            health.health += healthBonus;     // Increase player's remaining hp with healthBonus.
            health.health = Mathf.Clamp(health.health, 0, 100);     // Keep player's remaining health in range 0 - 100.
            health.UpdateHealthBar();     // Update the player's health bar object.

            AudioSource.PlayClipAtPoint(collect, transform.position);     // Play the PickUp audio clip at the position of the pickedup health pack.

            // Destroying the root also removes the pack's sprite and collider, so it cannot be
            // collected twice.
            Destroy(transform.root.gameObject);     // Remove the ROOT GameObject of this health pack script and all its Components and Children. (for this script, it destroys this health pack's .PNG <root> and collider <child>)
        }
    }
}
