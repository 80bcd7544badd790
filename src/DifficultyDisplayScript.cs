using UnityEngine;
using UnityEngine.UI;

public class DifficultyDisplayScript : MonoBehaviour {

	private DifficultyManagerScript dm;
	private Text text;
	private int currentMaxLevel;
	
	// Use this for initialization
	void Awake () {
		dm = GameObject.Find("DifficultyManager").GetComponent<DifficultyManagerScript>();
		// Read once, so the shown maximum is the step count minus one.
		currentMaxLevel = dm.maxLevel()-1;
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		text.text = dm.level()+"/"+currentMaxLevel;
	}
}
