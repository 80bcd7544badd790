using UnityEngine;

/// <summary>
/// Holds only a hit point value; Start and Update do nothing.
/// </summary>
public class EnemyHealthScript : MonoBehaviour {

    public int HP = 1;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
