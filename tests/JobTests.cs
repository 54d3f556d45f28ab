using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

// The scene is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/PROJECT.md, each through the level as the example builds it.
/// </summary>
public class JobTests
{
    readonly Level level = Level.Build();

    [Fact]
    public void EnteringPutsThePlayerInTheTruck()
    {
        Level.Frames(10);
        bool earlierListenerCalled = false;
        level.exit.onClick.AddListener(() => earlierListenerCalled = true);
        level.Enter();
        var controller = level.truck.GetComponent<RCC_CarControllerV3>();
        var truckCamera = level.truckCamera.GetComponent<RCC_Camera>();
        Assert.Equal(GameObject.FindGameObjectWithTag("Temp").transform.position, level.player.transform.position);
        Assert.True(level.truckCamera.activeSelf && level.truckCamera.GetComponentInChildren<AudioListener>().enabled);
        Assert.False(level.playerCamera.GetComponent<AudioListener>().enabled || level.gameManager.playerControls.activeSelf);
        Assert.True(level.exit.gameObject.activeInHierarchy);
        Assert.Same(level.truck, level.map.m_Target);
        Assert.Equal((0, level.truck), (truckCamera.cameraSwitchCount, truckCamera.playerCar));
        Assert.True(controller.engineRunning && level.dashboard.gameObject.activeSelf);
        Assert.Same(controller, level.dashboard.vehicle);
        level.exit.onClick.Invoke();
        Assert.False(earlierListenerCalled || level.truck.GetComponent<RCC_EnterExitCar>().isPlayerIn);
    }

    [Fact]
    public void TheExitButtonPutsThePlayerUprightBesideTheTruck()
    {
        Level.Frames(10);
        level.truck.transform.eulerAngles = new Vector3(0, 90, 8);
        level.Enter();
        level.exit.onClick.Invoke();
        var controller = level.truck.GetComponent<RCC_CarControllerV3>();
        Assert.Equal(level.truck.transform.position + new Vector3(-3, 0, 0), level.player.transform.position);
        Assert.Equal(new Vector3(0, 90, 0), level.player.transform.eulerAngles);
        Assert.False(level.truckCamera.activeSelf || level.truckCamera.GetComponentInChildren<AudioListener>().enabled);
        Assert.True(level.playerCamera.GetComponent<AudioListener>().enabled && level.gameManager.playerControls.activeSelf);
        Assert.False(controller.canControl || controller.engineRunning);
        Assert.Same(level.player, level.map.m_Target);
    }

    [Fact]
    public void TruckZonesLightTheHighlighterAndCueTheirAnimators()
    {
        Level.Frames(10);
        var detection = level.truck.GetComponent<CollisionDetection>();
        level.Enter();
        Level.Touch(level.truck, level.truckLoadingPoint);
        Assert.True(level.highlighter.activeSelf && detection.truckLoaded);
        Assert.True(level.truckLoadingPoint.GetComponent<Animator>().parameters.ContainsKey("Loaded"));
        level.exit.onClick.Invoke();
        Level.Part(level.truck, level.truckLoadingPoint);
        Assert.False(level.highlighter.activeSelf);
        Level.Touch(level.truck, level.truckParkingPoint);
        Assert.True(level.highlighter.activeSelf && detection.truckParked);
        Assert.True(level.truckParkingPoint.GetComponent<Animator>().parameters.ContainsKey("Parked"));
        Level.Part(level.truck, level.truckParkingPoint);
        Assert.False(level.highlighter.activeSelf || detection.truckParked);
    }

    [Fact]
    public void ALoadedTruckCarriesTheCarsOnItsTrolley()
    {
        Level.Frames(10);
        level.Enter();
        Level.Touch(level.truck, level.truckLoadingPoint);
        level.exit.onClick.Invoke();
        level.Enter();
        Level.Frames(1);
        Assert.Equal(("CarOff", level.trolley.transform), (level.robot.tag, level.robot.transform.parent));
        Assert.Null(level.robot.GetComponent<Rigidbody>());
        Assert.Null(level.robot.GetComponent<ThirdPersonCharacter>());
        level.exit.onClick.Invoke();
        Assert.Equal("Car", level.robot.tag);
        Assert.Null(level.robot.transform.parent);
        Assert.False(level.robot.GetComponent<ThirdPersonUserControl>().enabled);
        Assert.True(level.robot.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void TheSwitchFixesTheRobotOnTheLoadingPointToTheTrolley()
    {
        Level.Frames(10);
        Level.Touch(level.robot, level.loadingPoint);
        Assert.True(level.highlighter.activeSelf && level.loadingPoint.GetComponent<Animator>().parameters.ContainsKey("Loaded"));
        level.exitControl.onClick.Invoke();
        Level.Frames(1);
        var camera = level.playerCamera.GetComponent<FollowCamera>();
        Assert.Equal((level.player.transform, 6f, 2f, 10f), (camera.target, camera.distance, camera.height, camera.Angle));
        Assert.Equal((0f, 1f), (level.robotControls.alpha, level.tpsControls.alpha));
        Assert.True(level.player.GetComponent<ThirdPersonUserControl>().enabled);
        Assert.Equal(("CarOff", level.trolley.transform), (level.robot.tag, level.robot.transform.parent));
        Assert.Null(level.robot.GetComponent<Rigidbody>());
        Assert.True(level.loadingPoint.GetComponent<bl_MiniMapItem>().hidden);
        Assert.Equal((1, 1), (level.counter.loadCounter, level.gameManager.tasksDone));
        Assert.False(level.gameManager.levelCompletePanel.activeSelf);
    }

    [Fact]
    public void OnlyThePlayerOnTheRampSwitchesTheViewAndShowsTheSlider()
    {
        Level.Frames(10);
        Level.Touch(level.robot, level.ramp);
        Level.Frames(1);
        Assert.False(level.slider.activeSelf);
        Assert.Equal(level.robot.transform.position + new Vector3(0, 3, -8), level.playerCamera.transform.position);
        Level.Touch(level.player, level.ramp);
        Level.Frames(1);
        Assert.True(level.slider.activeSelf);
        Assert.Equal(level.robot.transform.position + new Vector3(8, 3, 0), level.playerCamera.transform.position);
        Level.Part(level.player, level.ramp);
        Level.Frames(1);
        Assert.False(level.slider.activeSelf);
        Assert.Equal(level.robot.transform.position + new Vector3(0, 3, -8), level.playerCamera.transform.position);
    }

    [Fact]
    public void TheSliderTiltsTheBodyToItsLimitThenCompletesATask()
    {
        Level.Frames(10);
        var slider = level.slider.GetComponent<Slider>();
        slider.value = 0.8f;
        Level.Frames(1);
        Assert.Equal(2, level.body.transform.localEulerAngles.z);
        Level.Frames(15);
        Assert.Equal((30f, 0.5f), (level.body.transform.localEulerAngles.z, slider.value));
        Level.Frames(45);
        Assert.Equal(0, level.gameManager.tasksDone);
        Level.Frames(10);
        Assert.Equal(1, level.gameManager.tasksDone);
        slider.value = 0.4f;
        Level.Frames(1);
        slider.value = 0.2f;
        Level.Frames(5);
        Assert.Equal((20f, 0.2f), (level.body.transform.localEulerAngles.z, slider.value));
    }

    [Fact]
    public void TheTruckAboveFiveLosesTheLevel()
    {
        Level.Frames(10);
        level.truck.transform.position = new Vector3(0, 5.5f, 0);
        Level.Frames(1);
        Assert.True(level.gameManager.levelFailedPanel.activeSelf);
    }

    [Fact]
    public void PlayingThroughCompletesTheLevel()
    {
        Program.Play(level, _ => { });
        Assert.True(level.gameManager.tasksDone == 4 && level.gameManager.levelCompletePanel.activeSelf);
    }

    [Fact]
    public void StartTakesTheCurrentLevelsCarData()
    {
        level.carControllerManager.CurrentLevel = 2;
        Level.Frames(1);
        object carData = typeof(CarControllerManager).GetField("CarData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .GetValue(level.carControllerManager);
        Assert.Same(level.carControllerManager.LevelData[1].CarData, carData);
    }
}
