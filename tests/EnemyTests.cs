/*
 * Spawns enemy and attack prefabs beside floor pieces the test places, then plays frames to check
 * movement, hits, damage and drops. Most tests start from Play.game, so no home spawner adds
 * enemies; the spawner test uses Play.load to keep it running. Enemy scripts are reached through
 * script as dynamic, so fields such as HP and damage are read by name for every enemy kind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests {

    // Floor pieces in a row, far to the left of the run where no destroyer comes.
    private static void floor(float y, params float[] xs) {
        foreach (float x in xs) {
            Play.spawn(Play.spawner.terrain[1], x, y);
        }
    }

    /// <summary>
    /// This gives the enemy's own script only while that script is the first MonoBehaviour found on
    /// it; with dynamic binding, a field missing on it fails at run time rather than at compile
    /// time.
    /// </summary>
    private static dynamic script(GameObject enemy) {
        return enemy.GetComponent<MonoBehaviour>();
    }

    [Fact]
    public void FireShotExplodesOnEachHitAndIsRemovedByTheFloorOrItsTimer() {
        Play.game();
        GameObject prefab = Play.controller.attacks[0];
        // The stopped shot meets the terrain piece at y 5 and survives it, while the floored shot
        // meets the floor piece at y 8 and is removed; both hits spawn an explosion.
        Play.spawn(Play.spawner.terrain[23], -16, 5);
        floor(8, -16);
        GameObject stopped = Play.spawn(prefab, -17, 5);
        GameObject floored = Play.spawn(prefab, -17, 8);
        Play.run(0.05f);
        Assert.Equal(prefab.GetComponent<FireShotScript>().fireSpeed, stopped.GetComponent<Rigidbody2D>().velocity.x);
        Play.run(0.1f);
        // A UnityEngine.Object converts to false once destroyed, so these asserts tell which shot
        // is still there.
        Assert.True(stopped);
        Assert.False(floored);
        Assert.Equal(new[] { -15.92f, -15.92f }, Play.named("FireExplosion(Clone)").Select(e => (float)System.Math.Round(e.transform.position.x, 2)));
        Assert.Equal(2, Play.played("FireExplosion"));
        Play.run(1);
        Assert.Empty(Play.named("FireExplosion(Clone)"));
        // The stopped shot was still there 0.15 s after its spawn and is gone 2.05 s after it,
        // with nothing else hitting it in between.
        Play.run(0.9f);
        Assert.False(stopped);
    }

    [Fact]
    public void LightningShotExplodesOnItsTimerAndHurtsEveryEnemyInItsRadiusOnly() {
        Play.game();
        GameObject prefab = Play.controller.attacks[1];
        GameObject shot = Play.spawn(prefab, -40, 8);
        Play.run(0.05f);
        Assert.Equal(prefab.GetComponent<LightningShotScript>().lightningSpeed, shot.GetComponent<Rigidbody2D>().velocity.x);
        Play.run(2);
        Assert.False(shot);
        Assert.Single(Play.named("LightningExplosion(Clone)"));

        // The near enemies stand one unit apart from x -20, so the first four lie within 2 units
        // of the blast at x -18, while far stands 6 units away.
        GameObject[] near = Play.spawner.ennemies.Select((e, i) => Play.spawn(e, -20 + i, 4)).ToArray();
        GameObject far = Play.spawn(Play.spawner.ennemies[0], -12, 4);
        foreach (GameObject enemy in near.Append(far)) {
            script(enemy).HP = 10;
        }
        LightningShotExplosionScript explosion = prefab.GetComponent<LightningShotScript>().explosion.GetComponent<LightningShotExplosionScript>();
        Play.spawn(explosion.gameObject, -18, 4);
        Play.run(0.05f);
        // Each of an enemy's colliders in the radius is one hit, as OverlapCircleAll finds them.
        foreach (GameObject enemy in near) {
            Assert.Equal(10 - explosion.aoeDamage * enemy.GetComponents<Collider2D>().Length, script(enemy).HP);
        }
        Assert.Equal(10, script(far).HP);
    }

    [Fact]
    public void WalkingEnemyTurnsAtAWallAndAtTheEndOfItsFloor() {
        Play.game();
        // Four pieces at y 4 from x -22.56 to -20.64 form the floor, and the piece at y 4.64 on
        // the last of them acts as a wall, so the dummy should turn at the left edge and again at
        // the wall.
        floor(4, -22.56f, -21.92f, -21.28f, -20.64f);
        floor(4.64f, -20.64f);
        GameObject dummy = Play.spawn(Play.spawner.ennemies[0], -22, 4.62f);
        Recorder x = Recorder.on(dummy, () => dummy.transform.position.x);
        Play.run(3);
        // Spawned far from the origin, it still walks left first, against its prefab's facing.
        Assert.True(x.values[3] < x.values[0]);
        Assert.InRange(x.values.Min(), -23.2f, -22.6f);
        Assert.InRange(x.values.Max(), -21.6f, -21.2f);
        Assert.Equal(4.62f, dummy.transform.position.y, 2);
    }

    [Fact]
    public void WalkingEnemyHurtsTheRunnerAndLetsItThroughForAMoment() {
        Play.game();
        Play.run(2.1f);
        Vector3 at = Play.runner.transform.position;
        GameObject dummy = Play.spawn(Play.spawner.ennemies[0], at.x + 0.4f, 0.62f);
        Play.run(0.05f);
        Assert.Equal(100 - script(dummy).damage, Play.health.health);
        // Right after the hit the dummy's collider is a trigger and its body is kinematic, so the
        // runner passes through it; 0.1 s later both are off again.
        Assert.True(dummy.GetComponent<BoxCollider2D>().isTrigger);
        Assert.True(dummy.GetComponent<Rigidbody2D>().isKinematic);
        Play.run(0.1f);
        Assert.False(dummy.GetComponent<BoxCollider2D>().isTrigger);
        Assert.False(dummy.GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void ShotsLowerAWalkingEnemysHealthUntilItLeavesADropAndGoes() {
        Play.game();
        GameObject dummy = Play.spawn(Play.spawner.ennemies[0], -20, 8);
        Play.spawn(Play.controller.attacks[0], -20.3f, 8);
        Play.run(0.05f);
        Assert.Equal(1, script(dummy).HP);
        Play.run(0.4f);
        Assert.Empty(Play.named("FireShot(Clone)"));
        Vector3 at = dummy.transform.position;
        Play.spawn(Play.controller.attacks[0], at.x - 0.3f, at.y);
        Play.run(0.05f);
        Assert.False(dummy);
        GameObject drop = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
            .Single(g => new[] { "Coin(Clone)", "HelmetDrop(Clone)", "ArmorDrop(Clone)", "LightningDrop(Clone)" }.Contains(g.name));
        Assert.InRange(drop.transform.position.x, at.x - 0.3f, at.x + 0.3f);
    }

    [Fact]
    public void JumperJumpsAtObstaclesAheadAndAboveAndOverGaps() {
        Play.game();
        // The floor runs at y 4 from x -14.24 to -20, breaks until -21.92, and goes on to -25.12.
        // A piece at y 5.28 over x -17.44 and a step at y 4.64 on -25.12 are the obstacles to
        // jump.
        floor(4, -14.24f, -14.88f, -15.52f, -16.16f, -16.8f, -17.44f, -18.08f, -18.72f, -19.36f, -20f,
            -21.92f, -22.56f, -23.2f, -23.84f, -24.48f, -25.12f);
        floor(5.28f, -17.44f);
        floor(4.64f, -25.12f);
        GameObject jumper = Play.spawn(Play.spawner.ennemies[1], -14.5f, 4.62f);
        script(jumper).moveSpeed = 2f;
        Recorder x = Recorder.on(jumper, () => jumper.transform.position.x);
        Recorder y = Recorder.on(jumper, () => jumper.transform.position.y);
        Recorder vy = Recorder.on(jumper, () => jumper.GetComponent<Rigidbody2D>().velocity.y);
        Play.run(6);
        // A jump is a step where the vertical speed turns positive after being zero or below; its
        // x is read from the same step.
        float[] jumps = Enumerable.Range(1, vy.values.Count - 1).Where(i => vy.values[i] > 0 && vy.values[i - 1] <= 0).Select(i => x.values[i]).ToArray();
        Assert.Contains(jumps, j => j < -16.6f && j > -17.2f);
        Assert.Contains(jumps, j => j < -20f && j > -20.6f);
        Assert.Contains(jumps, j => j < -24.3f && j > -24.8f);
        // Some step between x -22.4 and -24 finds the jumper no higher than the floor, so it came
        // down on the far side of the gap.
        Assert.Contains(Enumerable.Range(0, x.values.Count), i => x.values[i] < -22.4f && x.values[i] > -24 && y.values[i] < 4.63f);
    }

    [Fact]
    public void FlyerFliesStraightOnAndHurtsTheRunner() {
        Play.game();
        Play.run(2.1f);
        Vector3 at = Play.runner.transform.position;
        GameObject flyer = Play.spawn(Play.spawner.ennemies[2], at.x + 1.5f, at.y);
        Play.run(0.3f);
        Assert.Equal(100 - script(flyer).damage, Play.health.health);
        Assert.Equal(-script(flyer).moveSpeed, flyer.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(at.y, flyer.transform.position.y, 3);
        Assert.True(flyer.transform.position.x < Play.runner.transform.position.x);
    }

    [Fact]
    public void SpikerAppearsWhenTheRunnerEntersStrikesOnceAndDisappears() {
        Play.game();
        Play.run(2.1f);
        GameObject spiker = Play.spawn(Play.spawner.ennemies[3], Play.runner.transform.position.x + 1.5f, 0.62f);
        Animator anim = spiker.GetComponent<Animator>();
        Play.run(0.05f);
        Assert.All(spiker.GetComponents<Collider2D>(), c => Assert.True(c.isTrigger));
        Assert.False(anim.GetBool("Appear"));
        Play.run(0.4f);
        Assert.True(anim.GetBool("Appear"));
        Assert.Equal(100 - script(spiker).damage, Play.health.health);
        Assert.False(anim.GetBool("Disappear"));
        Play.run(0.5f);
        Assert.True(anim.GetBool("Disappear"));
        Assert.Equal(100 - script(spiker).damage, Play.health.health);
    }

    [Fact]
    public void HomeSpawnerSpawnsAtOnceThenEveryFiveToTenSeconds() {
        Play.load(1);
        GameObject home = GameObject.Find("HomeSpawner");
        home.transform.position = new Vector3(-50, 20);
        home.GetComponent<HomeSpawner>().enemy = Play.spawner.pickUps[1];
        Engine.frame(Play.frame);
        Assert.Single(Play.named("Coin(Clone)"));
        Play.run(4.9f);
        Assert.Single(Play.named("Coin(Clone)"));
        // After 4.9 s there is still one coin, and by 10 s plus a frame there are two at x -50, so
        // the second appeared between those times.
        Play.run(5.1f);
        Assert.Equal(2, Play.named("Coin(Clone)").Count(c => c.transform.position.x == -50));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void EnemiesDropAnItemWhenTheRollIsUnderTheirPercentageElseACoin(int kind) {
        Play.game();
        Random.seed = 11;
        // Range(0, 101) gives 0 to 100. Reseeding to 11 before each takeDamage restarts the
        // sequence this roll came from, and the percentages sit one above and one below the roll:
        // with a roll of 40 they are 41, meant to give an item, then 39, meant to give a coin. The
        // roll is computed rather than written in, so the test holds whatever numbers the
        // generator yields.
        int roll = Random.Range(0, 101);
        foreach (int percentage in new[] { roll + 1, roll - 1 }) {
            GameObject enemy = Play.spawn(Play.spawner.ennemies[kind], -20, 20);
            script(enemy).equipableDropPercentage = percentage;
            Random.seed = 11;
            script(enemy).takeDamage(10);
            // The first pass leaves one item drop and the second adds none, so a single drop
            // remains after both passes.
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name.EndsWith("Drop(Clone)"));
        }
        Assert.Single(Play.named("Coin(Clone)"));
    }
}
