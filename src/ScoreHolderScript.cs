using UnityEngine;

/// <summary>
/// Holds the running score; it is carried to the game-over scene by goToGameOver.
/// </summary>
public class ScoreHolderScript : MonoBehaviour {

    private int playerScore;

    //add points while playing
    public void add(int value) {
        playerScore += value;
    }

    //for the scorescreen
    public int score() {
        return playerScore;
    }

    /// <summary>
    /// Score is not cleared on its own, so a new run needs this call.
    /// </summary>
    public void reset() {
        playerScore = 0;
    }
}
