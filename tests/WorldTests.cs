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

    [Fact]
    public void BackgroundLayersScrollBySpeedTimesTime() {
        Play.game();
        BackgroundScrollScript[] layers = GameObject.Find("MovingBackground_Night").GetComponentsInChildren<BackgroundScrollScript>();
        Play.run(0.1f);
        float[] before = layers.Select(l => l.renderer.material.mainTextureOffset.x).ToArray();
        Play.run(1);
        for (int i = 0; i < layers.Length; i++) {
            Assert.Equal(layers[i].speed, layers[i].renderer.material.mainTextureOffset.x - before[i], 3);
        }
        Assert.True(layers[2].renderer.material.mainTextureOffset.x > layers[1].renderer.material.mainTextureOffset.x);
    }
}
