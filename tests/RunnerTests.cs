/*
 * Plays the game scene through Play and checks the runner's running, jumping, sliding, sky
 * surfing, shooting, equipment, health and death. Tests act through button presses and through
 * direct calls to the controller's equip methods and to PlayerHealth.takeDamage. They then read
 * the runner's body, colliders, animators and the objects it spawned after a set number of frames.
 * Most tests play 0.2 s or 2.1 s before acting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunnerTests {

    private static Rigidbody2D body { get { return Play.runner.GetComponent<Rigidbody2D>(); } }

    private static int shots() {
        return GameObject.FindGameObjectsWithTag("Projectile").Length;
    }

    [Fact]
    public void RunnerRunsRightAtMoveSpeedAndNeverTurns() {
        Play.game();
        // Input pushes left, yet over one second the runner gains moveSpeed to one decimal place,
        // its Speed parameter stays 1 and its scale stays unflipped.
        Engine.setAxis("Horizontal", -1);
        Play.run(0.5f);
        float x = Play.runner.transform.position.x;
        Play.run(1);
        Assert.Equal(Play.controller.moveSpeed, Play.runner.transform.position.x - x, 1);
        Assert.Equal(1, Play.find<Animator>("Character").GetFloat("Speed"));
        Assert.Equal(1, Play.runner.transform.localScale.x);
    }

    [Fact]
    public void JumpFromTheGroundThenOneWeakerJumpInTheAirAndNoThird() {
        Play.game();
        Rigidbody2D rb = body;
        Recorder vy = Recorder.on(Play.runner, () => rb.velocity.y);
        Play.run(0.2f);
        Play.press("Jump");
        Play.run(0.1f);
        Assert.Equal(1, Play.played("Jump"));
        Play.run(0.2f);
        Play.press("Jump");
        Play.run(0.3f);
        Play.press("Jump");
        Play.run(0.3f);
        // A sample above the one before marks a step where the vertical speed went up; the three
        // presses must give exactly two such steps.
        float[] jumps = vy.values.Where((v, i) => i > 0 && v > vy.values[i - 1]).ToArray();
        float step = Time.fixedDeltaTime;
        // Each value is the sample itself and not a change, so right after each jump the vertical
        // speed must equal the force times one fixed step, with the air jump's force 80 less. For
        // example, a force of 400 and a step of 0.02 would give 8 and 6.4.
        Assert.Equal(new[] { Play.controller.jumpForce * step, (Play.controller.jumpForce - 80) * step }, jumps);
    }

    [Fact]
    public void SlideTurnsTheSecondColliderOffForSlipTimeButNotWhileSkySurfing() {
        Play.game();
        Collider2D upper = Play.runner.GetComponents<Collider2D>()[1];
        ParticleEmitter sparks = Play.find<ParticleEmitter>("Sparks");
        Play.run(0.2f);
        Play.press("Slip");
        Play.run(0.1f);
        Assert.False(upper.enabled);
        Assert.True(sparks.emit);
        Play.run(0.5f);
        Assert.True(upper.enabled);
        Assert.False(sparks.emit);

        Play.press("Jump");
        Play.run(0.2f);
        Play.press("Slip");
        Assert.True(Play.controller.skySurf);
        // With the runner moved low to y 0.77 during the surf, a further slip must not start a
        // slide, so the upper collider stays on and no sparks are emitted.
        Play.runner.transform.position = new Vector3(Play.runner.transform.position.x, 0.77f);
        Play.press("Slip");
        Play.run(0.05f);
        Assert.True(upper.enabled);
        Assert.False(sparks.emit);
    }

    [Fact]
    public void SkySurfHoldsTheRunnerTiltedAndFastThenRestoresItOncePerAirtime() {
        Play.game();
        PlayerControllerScript controller = Play.controller;
        Play.run(0.2f);
        Play.press("Jump");
        Play.run(0.3f);
        Play.press("Slip");
        Play.press("Jump");
        Play.run(0.1f);
        Assert.Equal(0, body.velocity.y);
        Assert.Equal(0, body.gravityScale);
        Assert.Equal(controller.skySurfMove, body.velocity.x);
        // An euler z of 320 is a tilt of 40 degrees clockwise, held with gravity off, no vertical
        // speed and the surf's own horizontal speed.
        Assert.Equal(320, Play.runner.transform.eulerAngles.z, 3);
        Assert.True(controller.disableJump);
        Play.run(0.5f);
        Assert.Equal(1, body.gravityScale);
        // After 0.5 s everything is restored: gravity 1, moveSpeed 4, no tilt and jumping allowed.
        // A slip in the same airtime then starts no second surf.
        Assert.Equal(4, controller.moveSpeed);
        Assert.Equal(0, Play.runner.transform.eulerAngles.z, 3);
        Assert.False(controller.disableJump);
        Play.press("Slip");
        Assert.False(controller.skySurf);
    }

    [Fact]
    public void ShotsFlyAheadAtTheirAttacksRateButNotWhileSlidingOrSurfing() {
        Play.game();
        PlayerControllerScript controller = Play.controller;
        controller.onHeadItemEquiped(PlayerControllerScript.HeadItems.BLACK_HAT);
        Play.run(0.2f);
        Play.press("Fire1");
        GameObject shot = Play.named("FireShot(Clone)").Single();
        Assert.True(shot.transform.position.x > Play.runner.transform.position.x);
        Assert.True(Play.find<HeadItemSlotScript>("BlackHat(Clone)").GetComponent<Animator>().GetBool("Shoot"));
        // Each press plays 0.05 s, so a fire shot is refused 0.05 s after the first one and
        // accepted 0.15 s after it.
        Play.press("Fire1");
        Assert.Equal(1, shots());
        Play.run(0.05f);
        Play.press("Fire1");
        Assert.Equal(2, shots());

        controller.onAttackEquiped(PlayerControllerScript.AttackType.LIGHTNING_SHOT);
        Play.run(0.4f);
        // A lightning shot is refused 0.25 s after the first one and accepted 0.45 s after it,
        // which is a slower rate than fire.
        Play.press("Fire1");
        Play.run(0.2f);
        Play.press("Fire1");
        Assert.Single(Play.named("LightningShot(Clone)"));
        Play.run(0.15f);
        Play.press("Fire1");
        Assert.Equal(2, Play.named("LightningShot(Clone)").Count);

        GameObject[] before = GameObject.FindGameObjectsWithTag("Projectile");
        Play.run(0.4f);
        Play.press("Slip");
        Play.press("Fire1");
        Assert.True(controller.slipping);
        Play.run(0.5f);
        Play.press("Jump");
        Play.press("Slip");
        Play.press("Fire1");
        Assert.True(controller.skySurf);
        // The projectiles found afterwards are a subset of those found before, so neither the
        // slide nor the surf fired a new one, while older ones may have gone.
        Assert.Subset(new HashSet<GameObject>(before), new HashSet<GameObject>(GameObject.FindGameObjectsWithTag("Projectile")));
    }

    [Fact]
    public void EquippedItemsSitInTheirSlotsShowTheirIconsAndFollowTheRunner() {
        Play.game();
        PlayerControllerScript controller = Play.controller;
        ItemBarManagerScript bar = Play.find<ItemBarManagerScript>("ItemBar");
        GameObject bodySlot = GameObject.Find("BodyItemSlot"), headSlot = GameObject.Find("HeadItemSlot");
        Play.run(0.2f);
        controller.onBodyItemEquiped(PlayerControllerScript.BodyItems.BLACKCOAT);
        // Equipping twice in one slot keeps only the later item, as the single child found in each
        // slot below shows.
        controller.onBodyItemEquiped(PlayerControllerScript.BodyItems.GOLDEN_ARMOR);
        controller.onHeadItemEquiped(PlayerControllerScript.HeadItems.HORN_HELM);
        controller.onHeadItemEquiped(PlayerControllerScript.HeadItems.ROMAN_HELM);
        controller.onAttackEquiped(PlayerControllerScript.AttackType.LIGHTNING_SHOT);
        Play.press("Slip");
        BodyItemSlotScript armor = bodySlot.GetComponentsInChildren<BodyItemSlotScript>().Single();
        HeadItemSlotScript helm = headSlot.GetComponentsInChildren<HeadItemSlotScript>().Single();
        Assert.Equal("GoldenArmor(Clone)", armor.name);
        Assert.Equal("RomanHelm(Clone)", helm.name);
        Assert.Equal(0.25f, helm.transform.localPosition.y, 4);
        // The icons are taken from the bar's arrays by index: bodyItems[1] for the golden armor,
        // headItems[3] for the Roman helm and attackTypes[1] for lightning.
        Assert.Same(bar.bodyItems[1], Play.find<Image>("BodyIconUI").sprite);
        Assert.Same(bar.headItems[3], Play.find<Image>("HeadIconUI").sprite);
        Assert.Same(bar.attackTypes[1], Play.find<Image>("AttackIconUI").sprite);
        // Both items' animators mirror the runner's state: running, grounded, and Surf set by the
        // ground slide just pressed.
        foreach (Animator anim in new[] { armor.GetComponent<Animator>(), helm.GetComponent<Animator>() }) {
            Assert.Equal(1, anim.GetFloat("Speed"));
            Assert.True(anim.GetBool("Grounded"));
            Assert.True(anim.GetBool("Surf"));
        }

        controller.onHeadItemEquiped(PlayerControllerScript.HeadItems.HORN_HELM);
        Play.run(0.05f);
        // Comparing through Vector2.ToString rounds both values to two decimals, so the horn
        // helm's offset is checked only to hundredths.
        Assert.Equal(new Vector2(0.005f, 0.26f).ToString(), ((Vector2)headSlot.GetComponentsInChildren<HeadItemSlotScript>().Single().transform.localPosition).ToString());
        controller.onBodyItemUnequip();
        controller.onHeadItemUnequip();
        controller.onAttackUnequip();
        Play.run(0.05f);
        Assert.Empty(bodySlot.GetComponentsInChildren<BodyItemSlotScript>());
        Assert.Empty(headSlot.GetComponentsInChildren<HeadItemSlotScript>());
        // Unequipping clears both slots and sets the icons to other entries of the arrays:
        // bodyItems[2], headItems[4] and attackTypes[0].
        Assert.Same(bar.bodyItems[2], Play.find<Image>("BodyIconUI").sprite);
        Assert.Same(bar.headItems[4], Play.find<Image>("HeadIconUI").sprite);
        Assert.Same(bar.attackTypes[0], Play.find<Image>("AttackIconUI").sprite);
    }

    [Fact]
    public void DamageNarrowsAndReddensTheBarFlashesTheRunnerAndPickupsHealToAHundred() {
        Play.game();
        PlayerHealth health = Play.health;
        SpriteRenderer bar = Play.find<SpriteRenderer>("HealthBar");
        SpriteRenderer sprite = Play.find<SpriteRenderer>("Character");
        Play.run(2.1f);
        health.takeDamage(null, 40);
        health.takeDamage(null, 40);
        Assert.Equal(60, health.health);
        // At 60 health the bar is 1.2 wide, with red 0.4 and green 0.6, so green matches health
        // over 100 and red is the rest.
        Assert.Equal(1.2f, bar.transform.localScale.x, 4);
        Assert.Equal(0.4f, bar.material.color.r, 4);
        Assert.Equal(0.6f, bar.material.color.g, 4);
        Assert.Equal(150, sprite.color.r);
        Play.run(1.1f);
        Assert.Equal(new Color(255, 255, 255, 1), sprite.color);

        Vector3 at = Play.runner.transform.position;
        Play.spawn(Play.spawner.pickUps[0], at.x + 0.3f, at.y - 0.25f);
        Play.run(0.1f);
        Assert.Equal(85, health.health);
        Assert.Empty(Play.named("HealthPickup(Clone)"));
        at = Play.runner.transform.position;
        Play.spawn(Play.spawner.pickUps[0], at.x + 0.3f, at.y - 0.25f);
        Play.run(0.1f);
        // The first pickup brings health from 60 to 85; the second would make 110 but stops at
        // 100.
        Assert.Equal(100, health.health);
    }

    [Fact]
    public void DeathDropsTheRunnerSlowsTimeAndLoadsGameOverKeepingTheScore() {
        Play.game();
        GameObject runner = Play.runner;
        PlayerControllerScript controller = Play.controller;
        Play.run(2.1f);
        Play.health.takeDamage(null, 100);
        Assert.All(runner.GetComponents<Collider2D>(), c => Assert.True(c.isTrigger));
        Assert.True(runner.GetComponent<Animator>().GetBool("Death"));
        Assert.Equal(1, Play.played("Death"));
        Assert.Single(Play.named("SmokeCloud(Clone)"));
        Assert.Equal(0.2f, Time.timeScale);
        Assert.False(controller.enabled);
        Play.run(0.1f);
        Assert.True(runner.GetComponent<Rigidbody2D>().velocity.x < 0);
        Play.run(2.5f);
        Assert.Equal(2, Application.loadedLevel);
        // The runner lived 2.1 s, which counts to 10, and that score can still be read from
        // ScoreHolder in level 2.
        Assert.Equal(10, Play.find<ScoreHolderScript>("ScoreHolder").score());
    }
}
