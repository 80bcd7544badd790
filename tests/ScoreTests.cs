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
}
