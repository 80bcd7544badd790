/*
 * Checks the generated game world: runner progress and score over ten seconds, background scroll
 * rates, column spawning driven by spawner triggers, enemy placement, a pass-through cloud row,
 * destroyer zones and score-driven difficulty. Each fact builds a scene through the Play and
 * Engine helpers, steps frames or time, then reads positions, tags, collider states and UI text.
 * Grid-based layout is measured in Scenes.cell units from the spawner's starting x.
 */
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
        // After ten seconds the runner must be past x 30 and above half a cell, floor tiles must
        // exist more than five units ahead, and the score must be at least 40.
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
        // Offsets are taken after a 0.1-second start, so each layer's shift over the next second
        // must equal its speed to three decimals.
        float[] before = layers.Select(l => l.renderer.material.mainTextureOffset.x).ToArray();
        Play.run(1);
        for (int i = 0; i < layers.Length; i++) {
            Assert.Equal(layers[i].speed, layers[i].renderer.material.mainTextureOffset.x - before[i], 3);
        }
        // Layer 2 must have moved further than layer 1, so the layers do not share one rate.
        Assert.True(layers[2].renderer.material.mainTextureOffset.x > layers[1].renderer.material.mainTextureOffset.x);
    }

    [Fact]
    public void EachTriggerLeavingTheSpawnerEmitsAColumnAndPlacesTheNextOneACellAhead() {
        Play.game();
        // With the runner gone only the camera moves, 0.1 units per frame for 600 frames, 60 units
        // in all.
        Object.Destroy(Play.runner);
        Engine.frame(Play.frame);
        Transform cam = GameObject.Find("Main Camera").transform;
        float origin = Play.spawner.transform.position.x;
        HashSet<int> triggers = new HashSet<int>(), columns = new HashSet<int>();
        for (int i = 0; i < 600; i++) {
            cam.position += new Vector3(0.1f, 0);
            Engine.frame(Play.frame);
            foreach (GameObject trigger in Play.named("SpawnerTrigger(Clone)")) {
                // Trigger x is rounded to whole cells from the origin; a trigger 3.0 cells ahead
                // counts as cell 3.
                triggers.Add((int)System.Math.Round((trigger.transform.position.x - origin) / Scenes.cell));
            }
            foreach (GameObject tile in GameObject.FindGameObjectsWithTag("TerrainFloor").Concat(GameObject.FindGameObjectsWithTag("Platform"))) {
                Vector3 at = (tile.transform.position - new Vector3(origin, 0)) / Scenes.cell;
                // Every floor or platform tile must sit exactly on a cell column, and floor tiles
                // no more than two cells up.
                Assert.Equal(System.Math.Round(at.x), at.x, 3);
                if (tile.tag == "TerrainFloor") {
                    Assert.InRange(at.y, 0, 2);
                }
                if (at.x > 0.5f) {
                    columns.Add((int)System.Math.Round(at.x));
                }
            }
        }
        // More than 90 trigger cells must appear and form one gap-free run of integers, so each
        // trigger leads to the next exactly one cell on.
        Assert.True(triggers.Count > 90);
        Assert.Equal(Enumerable.Range(triggers.Min(), triggers.Count), triggers.OrderBy(t => t));
        // The furthest column must trail the furthest trigger by one or two cells, and columns
        // must cover over 80% of the trigger cells, leaving room for gaps.
        Assert.InRange(columns.Max(), triggers.Max() - 2, triggers.Max() - 1);
        Assert.True(columns.Count > 0.8f * triggers.Count);
    }

    [Fact]
    public void EnemiesSpawnOnTheFloorWhereNoPlatformIsAbove() {
        Play.game();
        // Enemy chance is set to 100 and platform chance to -1; within a second more than three
        // enemies must appear, each between 0.3 and three cells high.
        Play.spawner.enemySpawnPercentage = 100;
        Play.spawner.platPercentage = -1;
        Play.run(1);
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.True(enemies.Length > 3, enemies.Length + " enemies");
        Assert.All(enemies, e => Assert.InRange(e.transform.position.y, 0.3f, 3 * Scenes.cell));
    }

    [Fact]
    public void CloudRowLetsTheRunnerRiseThroughAndTakesItsEdgesBackToStandOn() {
        Play.game();
        Play.run(0.3f);
        float x = Play.runner.transform.position.x;
        // Sixteen copies of terrain entry 19 are laid one cell apart, starting 0.6 past the runner
        // at height 1.9, forming a row above it.
        EdgeCollider2D[] edges = Enumerable.Range(0, 16).Select(i => Play.spawn(Play.spawner.terrain[19], x + 0.6f + i * Scenes.cell, 1.9f).GetComponent<EdgeCollider2D>()).ToArray();
        Play.press("Jump");
        bool off = false;
        float top = 0;
        // Over 40 frames after the jump at least one edge collider must switch off while the
        // runner climbs above 2.8.
        for (int i = 0; i < 40; i++) {
            Engine.frame(Play.frame);
            off |= edges.Any(e => !e.enabled);
            top = System.Math.Max(top, Play.runner.transform.position.y);
        }
        Assert.True(off);
        Assert.True(top > 2.8f);
        Play.run(1.3f);
        // After 1.3 more seconds the runner must rest on the row at y 2.65 with zero vertical
        // velocity and every edge enabled again.
        Assert.Equal(2.65f, Play.runner.transform.position.y, 2);
        Assert.Equal(0, Play.runner.GetComponent<Rigidbody2D>().velocity.y);
        Assert.All(edges, e => Assert.True(e.enabled));
    }

    [Fact]
    public void DestroyersRemoveWhatEntersThemWithItsParentAndSpawnerTriggersAlone() {
        Play.game();
        GameObject home = GameObject.Find("HomeSpawner");
        GameObject coin = Play.spawn(Play.spawner.pickUps[1], -6, 2);
        GameObject homeCopy = Play.spawn(home, 4, -3.5f);
        GameObject trigger = Play.spawn(Play.spawner.spawnerTrigger, -4, 2);
        GameObject coinKept = Play.spawn(Play.spawner.pickUps[1], -4, 6);
        // Moving the original HomeSpawner to (-4, 4) must get it removed too, along with the coin
        // at (-6, 2), the copy at (4, -3.5) and the trigger, while the coin at (-4, 6) survives.
        home.transform.position = new Vector3(-4, 4);
        Play.run(0.05f);
        // Destroyed objects compare as false through Unity's overloaded bool conversion.
        Assert.False(coin);
        Assert.False(homeCopy);
        Assert.False(trigger);
        Assert.False(home);
        Assert.True(coinKept);
    }

    [Fact]
    public void EachScoreStepSpeedsTheRunnerAndEveryEleventhRaisesTerrainDifficulty() {
        Play.game();
        PlayerControllerScript controller = Play.controller;
        TerrainSpawnerScript terrain = Play.spawner;
        Text level = Play.find<Text>("LevelText");
        Play.run(0.05f);
        Assert.Equal("0/20", level.text);
        // Adding 1000 score drives the difficulty steps, and the recorder collects moveSpeed
        // values tied to the DifficultyManager object.
        Play.find<ScoreHolderScript>("ScoreHolder").add(1000);
        Recorder speed = Recorder.on(GameObject.Find("DifficultyManager"), () => controller.moveSpeed);
        Play.run(0.5f);
        // The recorded speed stays 5 through index 10 and reaches 5.1 at index 11; it ends at 5.9
        // with enemy chance 4 and level text 20/20.
        Assert.Equal(5f, speed.values[9], 3);
        Assert.Equal(5f, speed.values[10], 3);
        Assert.Equal(5.1f, speed.values[11], 3);
        Assert.Equal(5.9f, controller.moveSpeed, 3);
        Assert.Equal(4, terrain.enemySpawnPercentage);
        Assert.Equal("20/20", level.text);
        // Forty more calls must cap enemy chance at 15, whole chance at 30 and health chance at
        // 20, and leave each stay maximum equal to its minimum.
        for (int i = 0; i < 40; i++) {
            terrain.increaseDifficulty();
        }
        Assert.Equal(new[] { 15, 30, 20, terrain.floorStayMin, terrain.platformStayMin },
            new[] { terrain.enemySpawnPercentage, terrain.wholePercentage, terrain.healthSpawnPercentage, terrain.floorStayMax, terrain.platformStayMax });
    }
}
