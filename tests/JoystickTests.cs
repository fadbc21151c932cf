/*
 * Checks the joystick scene's controls by driving a fresh GameRun with touch, drag, lift and wait
 * commands. After each step, a test reads a stick's Horizontal and Vertical values, or a named
 * object's position, using Stick and At. Positions are screen pixels, and 100 px of drag gives one
 * unit of stick value.
 */
using UnityEngine;
using Xunit;

// Jobs: the joystick controls, JoystickMove and JoystickPlayerExample, in the example's joystick scene.
public class JoystickTests
{
    static T Stick<T>(string name) where T : Joystick => GameObject.Find(name).GetComponent<T>();

    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    [Fact]
    public void FixedJoystickGivesDirectionAndSizeClampedToOneAndZeroOnLift()
    {
        using var run = new GameRun(Scenes.Joysticks);
        var stick = Stick<FixedJoystick>("fixedJoystick");
        // The touch lands on the base's centre, so a 50 px drag to the right reads 0.5.
        run.Do("touch 320 300", "drag 370 300");
        Assert.Equal((0.5f, 0f), (stick.Horizontal, stick.Vertical));
        // 300 px up would read 3, but the value clamps to 1 and the handle stops 100 px above the
        // centre, at y 400.
        run.Do("drag 320 600");
        Assert.Equal((0f, 1f), (stick.Horizontal, stick.Vertical));
        Assert.Equal(400f, At("fixedJoystickHandle").y);
        run.Do("lift");
        Assert.Equal((0f, 0f), (stick.Horizontal, stick.Vertical));
    }

    [Fact]
    public void FloatingJoystickIsHiddenUntilTouchedAndShowsWhereTouched()
    {
        using var run = new GameRun(Scenes.Joysticks);
        run.Do("wait 0.1");
        // GameObject.Find skips inactive objects, so null here means the background is hidden.
        Assert.Null(GameObject.Find("floatingJoystickBackground"));
        run.Do("touch 1000 350");
        Assert.Equal(new Vector3(1000, 350), At("floatingJoystickBackground"));
        run.Do("drag 1050 350");
        Assert.Equal(0.5f, Stick<FloatingJoystick>("floatingJoystick").Horizontal);
        run.Do("lift");
        Assert.Null(GameObject.Find("floatingJoystickBackground"));
    }

    [Fact]
    public void DynamicJoystickDragsItsBaseByTheOvershootOfItsAbsoluteThreshold()
    {
        using var run = new GameRun(Scenes.Joysticks);
        run.Do("wait 0.1");
        var stick = Stick<DynamicJoystick>("dynamicJoystick");
        Assert.Equal(1f, stick.MoveThreshold);
        run.Do("touch 1650 320", "drag 1700 320");
        Assert.Equal(new Vector3(1650, 320), At("dynamicJoystickBackground"));
        // The drag passes the 100 px edge (threshold 1) by 200, so the base follows by 200, from
        // 1650 to 1850.
        run.Do("drag 1950 320");
        Assert.Equal(new Vector3(1850, 320), At("dynamicJoystickBackground"));
        Assert.Equal(1f, stick.Horizontal);
    }

    [Fact]
    public void JoystickPlayerExamplePushesItsBodyForwardAndRightEachFixedStep()
    {
        using var run = new GameRun(Scenes.Joysticks);
        run.Do("touch 960 850", "drag 1060 950", "wait 0.5");
        Vector3 after = At("ball");
        Assert.True(after.x > 0.1f && after.z > 0.1f && after.y == 0);
        // The drag goes 100 px right and 100 up, so the body moves equally along x and z.
        Assert.Equal(after.x, after.z, 3);
        run.Do("wait 0.5");
        // The second half-second covers more ground than the first, so the pushes add up and the
        // ball speeds up.
        Assert.True(At("ball").x - after.x > after.x);
    }

    [Fact]
    public void JoystickMoveEasesItsObjectTowardItsFirstChildOnlyFromAGapOf1Point8()
    {
        using var run = new GameRun(Scenes.Joysticks);
        // A 1 px drag leaves the base where the touch put it.
        run.Do("touch 960 850", "drag 961 850", "wait 0.5");
        Assert.Equal(new Vector3(960, 850), At("variableJoystickBackground"));
        run.Do("drag 1060 850", "wait 0.5");
        Assert.True(At("variableJoystickBackground").x > 1000);
        Assert.Equal(850f, At("variableJoystickBackground").y);
    }
}
