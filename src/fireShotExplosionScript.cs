/*
 * Plays its sound when spawned and removes itself one second later.
 */
using UnityEngine;

public class fireShotExplosionScript : MonoBehaviour {

    public AudioClip soundEffect;

    void Start () {
        AudioSource.PlayClipAtPoint(soundEffect, transform.position);
        Destroy(this.gameObject, 1f);
    }

}
