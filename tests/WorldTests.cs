using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests {

    [Fact]
    public void GameSceneRunsTenSecondsOnGeneratedFloor() {
        Play.load(1);
        Play.run(10);
        Vector3 at = Play.runner.transform.position;
        Assert.True(at.x > 30, "runner at " + at);
        Assert.True(at.y > Scenes.cell / 2, "runner at " + at);
        Assert.Contains(GameObject.FindGameObjectsWithTag("TerrainFloor"), t => t.transform.position.x > at.x + 5);
        Assert.True(int.Parse(Play.find<Text>("ScoreText").text) >= 40);
    }
}
