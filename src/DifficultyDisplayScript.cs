using UnityEngine;
using UnityEngine.UI;

public class DifficultyDisplayScript : MonoBehaviour {

	private DifficultyManagerScript dm;
	private Text text;
	private int currentMaxLevel;
	
	// Use this for initialization
	void Awake () {
		dm = GameObject.Find("DifficultyManager").GetComponent<DifficultyManagerScript>();
		// Read once; the shown maximum is the step count, which level() reaches after the last step.
		currentMaxLevel = dm.maxLevel();
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		text.text = dm.level()+"/"+currentMaxLevel;
	}
}
