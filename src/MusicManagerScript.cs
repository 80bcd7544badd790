/*
 * Plays the music clip at this position and schedules itself again after the clip length plus
 * delay, so the music loops with a gap.
 */
using UnityEngine;

public class MusicManagerScript : MonoBehaviour {

    public      AudioClip       music;
    public      float           delay           = 5f;

    void Start () {

        playMusic();

    }

    void playMusic() {

        AudioSource.PlayClipAtPoint(music, transform.position);

        // For example, a 60-second clip with delay 5 starts again 65 seconds after the last start.
        Invoke("playMusic", (music.length+delay));


    }

}
