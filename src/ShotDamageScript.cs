using UnityEngine;

//Allow Explosion to deals damage
public class ShotDamageScript : MonoBehaviour {

    public int damage;

    /// <summary>
    /// Gives damage read-only access for the code that applies explosion hits.
    /// </summary>
    public int getDamage() {
        return damage;
    }
}
