/*
 * Raises difficulty as the score passes each threshold in difficultySteps. Each step speeds up the
 * player, except that after ten speed-ups the next step makes the terrain harder instead and
 * restarts the count.
 */
using UnityEngine;

public class DifficultyManagerScript : MonoBehaviour {

	private TerrainSpawnerScript ts;
	private PlayerControllerScript pcs;
	private ScoreHolderScript shs;

	public int[] difficultySteps;
	private int currentDifficulty;

	private int difficultyFloor = 10;
	private int accuDifficultyFloor;

	void Awake()
	{
		ts = GameObject.Find("TerrainSpawner").GetComponent<TerrainSpawnerScript>();
		pcs = GameObject.Find("Character").GetComponent<PlayerControllerScript>();
		shs = GameObject.Find("ScoreHolder").GetComponent<ScoreHolderScript>();

	}

	// Use this for initialization
	void Start () {

	}
	
	void FixedUpdate () {

		// Once every threshold is passed, currentDifficulty equals the array length and nothing
		// changes any more.
		if( currentDifficulty < difficultySteps.Length )
		{
			// Only one step is taken per tick, so a score jump past several thresholds climbs them
			// over consecutive ticks.
			if( accuDifficultyFloor < difficultyFloor && shs.score() >= difficultySteps[currentDifficulty] )
			{
				pcs.increasePlayerSpeed();
				currentDifficulty++;
				accuDifficultyFloor++;
			}
			else if( accuDifficultyFloor >= difficultyFloor && shs.score() >= difficultySteps[currentDifficulty] )
			{
				ts.increaseDifficulty();
				accuDifficultyFloor = 0;
				currentDifficulty++;
			}
		}
	}

	public int level()
	{
		return currentDifficulty;
	}

	public int maxLevel()
	{
		return difficultySteps.Length;
	}
}
