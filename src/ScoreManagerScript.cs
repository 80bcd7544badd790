/*
 * Shows the running score by copying the value from the object named ScoreHolder into this
 * object's Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManagerScript : MonoBehaviour {

    private ScoreHolderScript score;

    private Text text;

	void Awake () {
        score = GameObject.Find("ScoreHolder").GetComponent<ScoreHolderScript>();
        text = GetComponent<Text>();
	}
	
	void Start () {
	
	}
	
	void Update () {
        //refresh score
        text.text = "" + score.score();
	}
}
