using UnityEngine;

/// <summary>
/// P toggles pause; Escape loads the first scene.
/// </summary>
public class PauserScript : MonoBehaviour
{
    bool            paused;
    float           prevTimeScale       = 1;

    void Update() {

        if (Input.GetKeyUp(KeyCode.P)) {

            paused = !paused;
            if (paused) {

                // Get the current time so we can restore it later.
                prevTimeScale = Time.timeScale;

                // We turn off time to make the gameObject do nothing.
                // Mainly used for Pausing functionality it can be used for anything we want to.
                Time.timeScale = 0;

            }
            else {

                // We restore our time. Essentially this makes our game go back to when we pressed the pause button.
                Time.timeScale = prevTimeScale;

            }

        }

        if (Input.GetKeyUp(KeyCode.Escape)) {

            // Leaving while paused restores time, so the next game does not start frozen.
            if (paused) {
                Time.timeScale = prevTimeScale;
            }
            Application.LoadLevel(0);

        }

    }
}
