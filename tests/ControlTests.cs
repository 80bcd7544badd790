/*
 * Drives the runner's buttons and three kinds of touch pad through Engine, and checks what reaches
 * the controller and the CrossPlatformInput horizontal axis. The button test counts recorded fixed
 * steps in which each press flag is set. The pad tests build a pad in scene 0 with pad, then feed
 * finger 1 through touch, which sets one touch and plays a given number of frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlTests {

    [Fact]
    public void EachPressReachesTheControllerForExactlyOnePhysicsStep() {
        Play.game();
        PlayerControllerScript controller = Play.controller;
        // Recorder samples after every fixed step, so a flag held for two steps would count twice,
        // and a flag never seen by a step would count zero.
        Recorder jump = Recorder.on(Play.runner, () => controller.jumpPressed ? 1 : 0);
        Recorder slip = Recorder.on(Play.runner, () => controller.slipPressed ? 1 : 0);
        Play.run(0.2f);
        Play.press("Jump");
        Play.run(0.5f);
        Play.press("Slip");
        Play.run(0.5f);
        Play.press("Fire1");
        Play.run(0.5f);
        Assert.Equal(1, jump.values.Count(v => v == 1));
        Assert.Equal(1, slip.values.Count(v => v == 1));
        Assert.Single(GameObject.FindGameObjectsWithTag("Projectile"));
    }

    private static T pad<T>() where T : TouchPad, new() {
        Play.load(0);
        T pad = new GameObject("Pad").AddComponent<T>();
        // The zone covers x and y from 0 to 200, with its centre at (100, 100); touch keeps y at
        // 100, so only x decides whether a finger is inside or outside.
        pad.touchZoneRect = new Rect(0, 0, 200, 200);
        Engine.frame(Play.frame);
        return pad;
    }

    private static void touch(TouchPhase phase, float x, float frames) {
        Engine.setTouches(new Touch { fingerId = 1, phase = phase, position = new Vector2(x, 100), deltaTime = Play.frame });
        // frames is turned into seconds and Play.run rounds it back to a frame count, so 30 gives
        // 0.5 s and then 30 frames.
        Play.run(frames * Play.frame);
    }

    [Fact]
    public void PositionalPadDrivesTheAxisFromItsCentreAndIgnoresTouchesOutside() {
        pad<TouchPadPositional>().sensitivity = 2;
        touch(TouchPhase.Began, 300, 1);
        touch(TouchPhase.Stationary, 300, 30);
        Assert.Equal(0, CrossPlatformInput.GetAxis("Horizontal"));
        touch(TouchPhase.Ended, 300, 1);
        // At x 190 the finger is 90 right of the pad's centre. The axis starts between 0 and 1,
        // reaches exactly 1 within 60 more frames at sensitivity 2, and drops to 0 when the finger
        // lifts.
        touch(TouchPhase.Began, 190, 1);
        float first = CrossPlatformInput.GetAxis("Horizontal");
        Assert.InRange(first, 0.01f, 0.99f);
        touch(TouchPhase.Stationary, 190, 60);
        Assert.Equal(1, CrossPlatformInput.GetAxis("Horizontal"));
        touch(TouchPhase.Ended, 190, 1);
        Assert.Equal(0, CrossPlatformInput.GetAxis("Horizontal"));
    }

    [Fact]
    public void RelativePadFollowsTheDragFromWhereTheFingerFirstTouched() {
        pad<TouchPadRelativePositional>();
        touch(TouchPhase.Began, 20, 1);
        touch(TouchPhase.Moved, 70, 120);
        Assert.Equal(0.5f, CrossPlatformInput.GetAxis("Horizontal"), 3);
    }

    [Theory]
    [InlineData(TouchPad.ReturnStyleOption.Curved)]
    [InlineData(TouchPad.ReturnStyleOption.Linear)]
    public void SwipeSetsTheAxisFromTheMotionAndEasesBackOnceTheFingerStops(TouchPad.ReturnStyleOption style) {
        pad<TouchPadSwipe>().autoReturnStyle = style;
        touch(TouchPhase.Began, 100, 1);
        touch(TouchPhase.Moved, 10, 1);
        float swiped = CrossPlatformInput.GetAxis("Horizontal");
        Assert.True(swiped > 0);
        Engine.setTouches(new Touch { fingerId = 1, phase = TouchPhase.Stationary, position = new Vector2(10, 100) });
        Play.run(0.1f);
        Assert.InRange(CrossPlatformInput.GetAxis("Horizontal"), 0.001f, swiped * 0.99f);
        Play.run(1);
        if (style == TouchPad.ReturnStyleOption.Linear) {
            Assert.Equal(0, CrossPlatformInput.GetAxis("Horizontal"));
        }
        else {
            Assert.InRange(CrossPlatformInput.GetAxis("Horizontal"), 0.0001f, swiped * 0.1f);
        }
    }
}
