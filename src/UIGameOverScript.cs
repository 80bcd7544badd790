/*
 * Game-over screen handlers: restore normal time on load, play button sounds, and either reset the
 * score and reload scene 1 or quit.
 */
using UnityEngine;

public class UIGameOverScript : MonoBehaviour
{
    public AudioClip hoverSound;
    public AudioClip clickSound;

    // Use this for initialization
    void Start()
    {
        // Time scale is set back to 1 so time-driven behaviour runs at normal speed.
        Time.timeScale = 1f;
    }

    public void onRetryClicked()
    {
        AudioSource.PlayClipAtPoint(clickSound, transform.position);

        // Needs an object named ScoreHolder carrying ScoreHolderScript in the loaded scenes.
        ScoreHolderScript scoreHolder = GameObject.Find("ScoreHolder").GetComponent<ScoreHolderScript>();
        scoreHolder.reset();
        Application.LoadLevel(1);
    }

    public void onQuitClicked()
    {
        AudioSource.PlayClipAtPoint(clickSound, transform.position);
        Application.Quit();
    }

    public void onButtonsHover()
    {
        AudioSource.PlayClipAtPoint(hoverSound, transform.position);
    }
}
