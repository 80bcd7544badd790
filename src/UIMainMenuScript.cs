/*
 * Main-menu button handlers: a click sound, then either loading scene index 1 or quitting, plus a
 * hover sound.
 */
using UnityEngine;

public class UIMainMenuScript : MonoBehaviour
{
    public AudioClip hoverSound;
    public AudioClip clickSound;

    public void onPlayClicked()
    {
        AudioSource.PlayClipAtPoint(clickSound, transform.position);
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
