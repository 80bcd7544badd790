/*
 * Adds timeValue points to the ScoreHolder's score each time pointAddAfter seconds of scaled game
 * time pass.
 */
using UnityEngine;

public class HUDScript : MonoBehaviour {

    private ScoreHolderScript    score;
    private float           pointTimer;
    private int             timeValue       = 10;
    private float           pointAddAfter   = 2f;

    void Awake() {

        score = GameObject.Find("ScoreHolder").GetComponent<ScoreHolderScript>();

    }

    void Start() {

        pointTimer = 0f;

    }

    void Update() {

        pointTimer += Time.deltaTime;

        if (pointTimer >= pointAddAfter) {

            score.add(timeValue);
            // The timer resets to zero rather than subtracting the interval, so any overshoot from
            // a slow frame is dropped.
            pointTimer = 0f;

        }

    }

}
