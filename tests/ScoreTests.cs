/*
 * Reads ScoreText and ScoreHolder to check that the score counts up with game time and survives
 * the move to the game-over level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests {

    [Fact]
    public void ScoreTextCountsTenEveryTwoSecondsAndStopsWithTime() {
        Play.game();
        Text score = Play.find<Text>("ScoreText");
        Play.run(2.1f);
        Assert.Equal("10", score.text);
        Play.run(2.0f);
        Assert.Equal("20", score.text);
        Time.timeScale = 0;
        Play.run(3);
        Assert.Equal("20", score.text);
    }

    [Fact]
    public void RunnerFallingIntoThePitEndsTheGameAndTheScoreIsKept() {
        Play.game();
        PlayerControllerScript controller = Play.controller;
        Play.run(2.1f);
        Play.runner.transform.position = new Vector3(Play.runner.transform.position.x, -3);
        Play.run(0.05f);
        Assert.True(controller.dead);
        Assert.Null(Play.runner);
        Play.run(3.1f);
        Assert.Equal(2, Application.loadedLevel);
        // Falling to y -3 ends the run within 0.05 s and removes the runner; level 2 then shows
        // the 10 points earned in 2.1 s.
        Assert.Equal("10", Play.find<Text>("ScoreText").text);
    }
}
