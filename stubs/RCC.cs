// Stand-in for the RCC car-controller asset: only the members the game's scripts call; no driving.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public bool engineRunning;

    public void StartEngine()
    {
        engineRunning = true;
    }
}

public class RCC_Camera : MonoBehaviour
{
    const int views = 4;
    public int cameraSwitchCount;
    public GameObject playerCar;

    // Steps to the next view, back to the first past the last.
    public void ChangeCamera()
    {
        cameraSwitchCount++;
        if (cameraSwitchCount >= views)
            cameraSwitchCount = 0;
    }

    public void SetPlayerCar(GameObject car)
    {
        playerCar = car;
    }
}

public class RCC_DashboardInputs : MonoBehaviour
{
    public RCC_CarControllerV3 vehicle;

    public void GetVehicle(RCC_CarControllerV3 car)
    {
        vehicle = car;
    }
}

public class RCC_Settings
{
    public enum ControllerType { Keyboard }

    public static readonly RCC_Settings Instance = new RCC_Settings();

    public ControllerType controllerType = ControllerType.Keyboard;
    public KeyCode enterExitVehicleKB = KeyCode.E;
    public bool keepEnginesAlive;
}
