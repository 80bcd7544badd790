/*
 * Drives the pause key, the looping music and the main-menu and game-over buttons through xUnit
 * facts, each starting from a loaded scene and then checking time scale, score text, recorded
 * sound plays, the quit flag and the loaded level index.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests {

    [Fact]
    public void PauseStopsTimeAndScoringAndEscapeLeavesWithTimeRunning() {
        Play.game();
        Text score = Play.find<Text>("ScoreText");
        // After 2.1 seconds the score reads 10, which the paused checks below must keep unchanged.
        Play.run(2.1f);
        Engine.release(KeyCode.P);
        Play.run(0.05f);
        Assert.Equal(0, Time.timeScale);
        float x = Play.runner.transform.position.x;
        // Three paused seconds must leave both the score and the runner's x where they were, since
        // time scale is zero.
        Play.run(3);
        Assert.Equal("10", score.text);
        Assert.Equal(x, Play.runner.transform.position.x);
        Engine.release(KeyCode.P);
        // After unpausing, another 2.1 seconds adds 10 more, giving 20.
        Play.run(2.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("20", score.text);
        Engine.release(KeyCode.P);
        Play.run(0.05f);
        // Escape is pressed while paused, and loading level 0 must bring time scale back to 1.
        Engine.release(KeyCode.Escape);
        Play.run(0.05f);
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MusicPlaysAgainAfterItsLengthPlusDelay() {
        Play.game();
        Object.Destroy(Play.runner);
        MusicManagerScript music = Play.find<MusicManagerScript>("MusicManager");
        Play.run(0.05f);
        Assert.Equal(1, Play.played("Music"));
        // Stopping 0.2 seconds short of length plus delay must find no new play, and 0.3 more
        // crosses that point, so the replay has to land inside that half-second window.
        Play.run(music.music.length + music.delay - 0.2f);
        Assert.Equal(0, Play.played("Music"));
        Play.run(0.3f);
        Assert.Equal(1, Play.played("Music"));
    }

    [Fact]
    public void MainMenuHoverPlaysItsSoundPlayLoadsTheGameAndQuitEndsTheRun() {
        Play.load(0);
        UIMainMenuScript menu = Play.find<UIMainMenuScript>("MainMenu");
        menu.onButtonsHover();
        Assert.Equal(1, Play.played("Hover"));
        menu.onQuitClicked();
        Assert.True(Engine.quit);
        menu.onPlayClicked();
        Play.run(0.05f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void GameOverRunsTimeAgainRetryResetsTheScoreAndQuitEndsTheRun() {
        Play.game();
        Play.run(2.1f);
        // Dealing 100 damage ends the run, and after 2.6 seconds level 2 must be loaded with time
        // scale at 1.
        Play.health.takeDamage(null, 100);
        Play.run(2.6f);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
        UIGameOverScript screen = Play.find<UIGameOverScript>("GameOver");
        screen.onQuitClicked();
        Assert.True(Engine.quit);
        // Retry must zero the held score at once, before the next frame brings level 1 in.
        screen.onRetryClicked();
        Assert.Equal(0, Play.find<ScoreHolderScript>("ScoreHolder").score());
        Play.run(0.05f);
        Assert.Equal(1, Application.loadedLevel);
    }
}
