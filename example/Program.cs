// The start: does the host's part for one level, as Unity would with the level's scene, and plays
// it through as a player would.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// The level's objects, built in code as the scene holds them.
/// </summary>
public class Level
{
    public GameManager gameManager;
    public CounterManager counter;
    public GameObject player, playerCamera, truck, truckCamera, trolley, robot, highlighter, slider;
    public GameObject loadingPoint, parkingPoint, truckLoadingPoint, truckParkingPoint, ramp;
    public Button exit, exitControl;
    public bl_MiniMap map;
    public RCC_DashboardInputs dashboard;
    public CanvasGroup robotControls, tpsControls;
    public test body;
    public CarControllerManager carControllerManager;

    public static Level Build()
    {
        Host.Clear();
        var level = new Level();

        level.gameManager = Make("GameManager").AddComponent<GameManager>();
        level.gameManager.playerControls = Make("PlayerControls");
        level.gameManager.vehicleControls = Make("VehicleControls");
        level.gameManager.levelCompletePanel = Make("LevelComplete");
        level.gameManager.levelCompletePanel.SetActive(false);
        level.gameManager.levelFailedPanel = Make("LevelFailed");
        level.gameManager.levelFailedPanel.SetActive(false);
        level.gameManager.levelTasks = 4;
        level.counter = Make("CounterManager").AddComponent<CounterManager>();

        Make("Temp", "Temp").transform.position = new Vector3(0, -50, 0);
        level.exit = Make("Exit", "Exit", level.gameManager.vehicleControls).AddComponent<Button>();
        level.robotControls = Make("RobotControls").AddComponent<CanvasGroup>();
        level.tpsControls = Make("TPSControls").AddComponent<CanvasGroup>();
        level.tpsControls.alpha = 0;
        level.exitControl = Make("ExitControl", "ExitControl", level.robotControls.gameObject).AddComponent<Button>();
        level.map = Make("MiniMap", "MiniMap").AddComponent<bl_MiniMap>();
        level.dashboard = Make("Dashboard").AddComponent<RCC_DashboardInputs>();
        level.highlighter = Make("Highlighter");
        level.highlighter.SetActive(false);

        level.loadingPoint = Zone("LoadingPoint");
        level.parkingPoint = Zone("ParkingPoint");
        level.truckLoadingPoint = Zone("TruckLoadingPoint");
        level.truckParkingPoint = Zone("TruckParkingPoint");

        level.player = Make("Player", "Player");
        level.player.AddComponent<Collider>();
        level.player.AddComponent<ThirdPersonUserControl>().enabled = false;

        level.robot = Make("Robot", "Car");
        level.robot.AddComponent<Collider>();
        level.robot.AddComponent<ThirdPersonCharacter>();
        level.robot.AddComponent<ThirdPersonUserControl>();
        level.robot.AddComponent<Animator>();
        level.robot.AddComponent<Rigidbody>();

        level.playerCamera = Make("PlayerCamera");
        level.playerCamera.AddComponent<Camera>();
        level.playerCamera.AddComponent<AudioListener>();
        var follow = level.playerCamera.AddComponent<FollowCamera>();
        follow.target = level.robot.transform;
        follow.distance = 8;
        follow.height = 3;
        follow.Angle = 20;

        level.truck = Make("Truck", "Truck");
        level.truck.transform.position = new Vector3(10, 0, 0);
        level.truck.AddComponent<Collider>();
        level.truck.AddComponent<RCC_CarControllerV3>();
        level.truck.AddComponent<Rigidbody>();
        level.trolley = Make("Trolley", "Trolley", level.truck);
        level.truckCamera = Make("TruckCamera");
        level.truckCamera.AddComponent<RCC_Camera>();
        Make("Listener", "Untagged", level.truckCamera).AddComponent<AudioListener>().enabled = false;
        level.truckCamera.SetActive(false);
        level.slider = Make("BodySlider");
        level.slider.AddComponent<Slider>().value = 0.5f;
        level.slider.AddComponent<Animator>();
        level.slider.SetActive(false);

        var truckDetection = level.truck.AddComponent<CollisionDetection>();
        truckDetection.highlighter = level.highlighter;
        truckDetection.TruckLoadAnimator = level.truckLoadingPoint.GetComponent<Animator>();
        truckDetection.TruckParkedAnimator = level.truckParkingPoint.GetComponent<Animator>();
        var enterExit = level.truck.AddComponent<RCC_EnterExitCar>();
        enterExit.carCamera = level.truckCamera;
        enterExit.PlayerCamera = level.playerCamera.GetComponent<Camera>();
        enterExit.bodySliderAnim = level.slider.GetComponent<Animator>();
        enterExit.CounterManager = level.counter.gameObject;
        level.truck.AddComponent<GameOverManager>();

        var robotDetection = level.robot.AddComponent<CollisionDetection>();
        robotDetection.highlighter = level.highlighter;
        robotDetection.LoadAnimator = level.loadingPoint.GetComponent<Animator>();
        robotDetection.ParkedAnimator = level.parkingPoint.GetComponent<Animator>();
        var controls = level.robot.AddComponent<RobotSwitchControls>();
        controls.TPS = level.player;
        controls.Trolley = level.trolley;
        controls.TPSCamera = level.playerCamera;
        controls.RobotControls = level.robotControls;
        controls.TPSControls = level.tpsControls;
        controls.CounterManager = level.counter.gameObject;

        level.ramp = Make("Ramp");
        level.ramp.AddComponent<Collider>();
        var rampSwitch = level.ramp.AddComponent<RampCameraSwitch>();
        rampSwitch.MainCamera = level.playerCamera;
        rampSwitch.Slider = level.slider;

        level.body = Make("Body", "Untagged", level.trolley).AddComponent<test>();
        level.body.Body_Slider = level.slider.GetComponent<Slider>();
        level.body.Body_T = level.body.transform;
        level.body.minBody = -10;
        level.body.maxBody = 30;
        level.body.Body_Speed = 2;

        level.carControllerManager = Make("CarControllerManager").AddComponent<CarControllerManager>();
        level.carControllerManager.LevelData = new[] { new LevelData { CarData = new CarData() }, new LevelData { CarData = new CarData() } };
        return level;
    }

    static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent ? parent.transform : null);
        return made;
    }

    static GameObject Zone(string tag)
    {
        var zone = Make(tag, tag);
        zone.AddComponent<Collider>();
        zone.AddComponent<Animator>();
        zone.AddComponent<bl_MiniMapItem>();
        return zone;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(0.1f);
        }
    }

    /// <summary>
    /// The player's enter control.
    /// </summary>
    public void Enter()
    {
        truck.SendMessage("Act", player);
    }

    /// <summary>
    /// A trigger contact, reported to both sides as the physics engine would.
    /// </summary>
    public static void Touch(GameObject a, GameObject b, string message = "OnTriggerEnter")
    {
        a.SendMessage(message, b.GetComponent<Collider>());
        b.SendMessage(message, a.GetComponent<Collider>());
    }

    public static void Part(GameObject a, GameObject b)
    {
        Touch(a, b, "OnTriggerExit");
    }
}

public static class Program
{
    public static void Main()
    {
        Play(Level.Build(), Console.WriteLine);
    }

    /// <summary>
    /// Plays the level through, with a line a step.
    /// </summary>
    public static void Play(Level level, Action<string> say)
    {
        Action<string> report = step => say($"{step}: robot {level.robot.tag} on {level.robot.transform.parent?.gameObject.name ?? "the ground"}, " +
            $"loads {level.counter.loadCounter}, tasks {level.gameManager.tasksDone}, " +
            $"complete {level.gameManager.levelCompletePanel.activeSelf}, failed {level.gameManager.levelFailedPanel.activeSelf}");
        Level.Frames(10);
        report("Level loaded");

        Level.Touch(level.robot, level.loadingPoint);
        level.exitControl.onClick.Invoke();
        Level.Frames(1);
        report("Robot on the LoadingPoint, controls switched");

        Level.Touch(level.player, level.ramp);
        level.slider.GetComponent<Slider>().value = 1;
        Level.Frames(70);
        Level.Part(level.player, level.ramp);
        report($"Trailer body tilted to {level.body.transform.localEulerAngles.z}");

        level.Enter();
        Level.Frames(11);
        report("In the truck");
        Level.Touch(level.truck, level.truckLoadingPoint);
        level.exit.onClick.Invoke();
        Level.Frames(1);
        report("Truck at the TruckLoadingPoint, out");

        level.Enter();
        Level.Frames(11);
        Level.Part(level.truck, level.truckLoadingPoint);
        report("In the loaded truck");
        Level.Touch(level.truck, level.truckParkingPoint);
        Host.Press(RCC_Settings.Instance.enterExitVehicleKB);
        Level.Frames(1);
        report("Truck at the TruckParkingPoint, out by key");
    }
}
