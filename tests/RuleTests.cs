/*
 * Drives a built level with xUnit through frames, key presses, trigger contacts and button clicks,
 * then checks the truck and robot flags, task and load counts, tags and minimap markers that
 * result. Most tests advance ten frames before acting; the car test first changes the truck's tag
 * and components. Shared settings that a test changes are restored in a finally block.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test works on the Level from its own
    /// Level.Build call.
    /// </summary>
    readonly Level level = Level.Build();

    [Fact]
    public void TheExitKeyDoesNothingWithinWaitTimeOfEntering()
    {
        Level.Frames(10);
        var enterExit = level.truck.GetComponent<RCC_EnterExitCar>();
        level.Enter();
        // This press comes one frame after entering, and the player is expected to stay inside;
        // the same key ten frames later takes them out.
        Host.Press(KeyCode.E);
        Level.Frames(1);
        Assert.True(enterExit.isPlayerIn);
        Level.Frames(10);
        Host.Press(KeyCode.E);
        Level.Frames(1);
        Assert.False(enterExit.isPlayerIn);
    }

    [Fact]
    public void KeepEnginesAliveKeepsTheEngineOnWhenLeaving()
    {
        Level.Frames(10);
        // RCC_Settings.Instance is shared by every test, so the finally block sets it back to
        // false even when an assertion throws.
        RCC_Settings.Instance.keepEnginesAlive = true;
        try
        {
            level.Enter();
            level.exit.onClick.Invoke();
            Assert.True(level.truck.GetComponent<RCC_CarControllerV3>().engineRunning);
        }
        finally
        {
            RCC_Settings.Instance.keepEnginesAlive = false;
        }
    }

    [Fact]
    public void TruckParkingBeforeLoadingCompletesNothing()
    {
        Level.Frames(10);
        // Touching the parking point before loading shows the highlighter but leaves truckParked
        // false, so leaving counts no task.
        Level.Touch(level.truck, level.truckParkingPoint);
        Assert.True(level.highlighter.activeSelf);
        Assert.False(level.truck.GetComponent<CollisionDetection>().truckParked);
        level.Enter();
        level.exit.onClick.Invoke();
        Assert.Equal(0, level.gameManager.tasksDone);
    }

    [Fact]
    public void LeavingHandlesOnlyTheFirstSetFlag()
    {
        Level.Frames(10);
        var detection = level.truck.GetComponent<CollisionDetection>();
        // With both flags set, the first exit handles only loaded: it hides the loading marker,
        // counts one task and leaves truckParked true for the second exit.
        detection.truckLoaded = detection.truckParked = true;
        level.Enter();
        level.exit.onClick.Invoke();
        Assert.True(level.truckLoadingPoint.GetComponent<bl_MiniMapItem>().hidden);
        Assert.Equal((1, true), (level.gameManager.tasksDone, detection.truckParked));
        level.Enter();
        level.exit.onClick.Invoke();
        Assert.Equal((2, false), (level.gameManager.tasksDone, detection.truckParked));
    }

    [Fact]
    public void ACarFlaggedLoadedThenParkedOnLeavingCountsBoth()
    {
        // The tag and component are set before any frame runs.
        level.truck.tag = "Car";
        level.truck.AddComponent<ThirdPersonCharacter>();
        Level.Frames(10);
        var detection = level.truck.GetComponent<CollisionDetection>();
        level.Enter();
        detection.carLoaded = true;
        level.exit.onClick.Invoke();
        // A loaded car becomes "CarOff" and raises loadCounter to 1, and its detection and
        // controller are switched off until it is parked.
        Assert.Equal(("CarOff", 1), (level.truck.tag, level.counter.loadCounter));
        Assert.False(detection.enabled || level.truck.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.True(level.loadingPoint.GetComponent<bl_MiniMapItem>().hidden);
        level.Enter();
        detection.carParked = true;
        level.exit.onClick.Invoke();
        // Parking puts the tag back to "Car", brings loadCounter from 1 down to 0 and makes
        // tasksDone 2.
        Assert.Equal(("Car", 0, 2), (level.truck.tag, level.counter.loadCounter, level.gameManager.tasksDone));
        Assert.True(level.parkingPoint.GetComponent<bl_MiniMapItem>().hidden);
    }

    [Fact]
    public void LeavingTheLoadingPointUnflagsTheRobotSoTheSwitchOnlyHandsControl()
    {
        Level.Frames(10);
        Level.Touch(level.robot, level.loadingPoint);
        // After parting, the highlighter is off, and the switch below hands control back with no
        // task and no tag change.
        Level.Part(level.robot, level.loadingPoint);
        Assert.False(level.highlighter.activeSelf);
        level.exitControl.onClick.Invoke();
        // The test expects this to be back at 0.3 one frame later.
        level.robot.GetComponent<ThirdPersonCharacter>().m_GroundCheckDistance = 1;
        Level.Frames(1);
        Assert.Equal(0.3f, level.robot.GetComponent<ThirdPersonCharacter>().m_GroundCheckDistance);
        Assert.Same(level.player, level.map.m_Target);
        Assert.False(level.robot.GetComponent<ThirdPersonUserControl>().enabled);
        Assert.Equal(("Car", 0, 0), (level.robot.tag, level.counter.loadCounter, level.gameManager.tasksDone));
        Assert.Null(level.robot.transform.parent);
    }

    [Fact]
    public void TheSwitchUntagsTheRobotOnTheParkingPoint()
    {
        Level.Frames(10);
        Level.Touch(level.robot, level.parkingPoint);
        Assert.True(level.parkingPoint.GetComponent<Animator>().parameters.ContainsKey("Parked"));
        level.exitControl.onClick.Invoke();
        Assert.Equal(("Untagged", 1), (level.robot.tag, level.gameManager.tasksDone));
        Assert.True(level.parkingPoint.GetComponent<bl_MiniMapItem>().hidden);
    }

    [Fact]
    public void TheMiddleBandHoldsAndOtherLevelsCompleteNoTask()
    {
        Level.Frames(10);
        level.gameManager.CurrentLevel = 2;
        var slider = level.slider.GetComponent<Slider>();
        slider.value = 0.2f;
        Level.Frames(2);
        slider.value = 0.6f;
        Level.Frames(5);
        // localEulerAngles reports angles in the range 0 to 360, so 356 is a tilt of -4 degrees;
        // the slider holds at 0.6.
        Assert.Equal((356f, 0.6f), (level.body.transform.localEulerAngles.z, slider.value));
        slider.value = 0.2f;
        Level.Frames(64);
        // From 0.2 the slider is expected at 0.5 and the body at 350 (-10 degrees), with no task
        // completed on level 2.
        Assert.Equal((350f, 0.5f, 0), (level.body.transform.localEulerAngles.z, slider.value, level.gameManager.tasksDone));
    }
}
