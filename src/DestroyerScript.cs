/*
 * Destroys anything entering this trigger, or its parent if it has one. A player entering is
 * killed once, and scene 2 loads 0.6 seconds later.
 */
using UnityEngine;

public class DestroyerScript : MonoBehaviour
{

	public GameObject scoreHolder;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player")
		{
			PlayerControllerScript script = GameObject.Find("Character").GetComponent<PlayerControllerScript>();
			if (!script.dead)
			{
				script.death();
			}
			Invoke("goToGameOver", 0.6f);
			
		}
		
		if (other.gameObject.transform.parent)
		{
			Destroy(other.gameObject.transform.parent.gameObject);
		} else {
			Destroy (other.gameObject);
		}
	}

	void goToGameOver()
	{
		// Without this, the score object would be destroyed by the scene load below.
		DontDestroyOnLoad(scoreHolder);
		Application.LoadLevel (2);
	}
}
