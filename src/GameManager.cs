using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public int CurrentLevel = 1;
    public int levelTasks;
    public int tasksDone;

    public GameObject playerControls, vehicleControls;
    public GameObject levelCompletePanel, levelFailedPanel;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 0 shows the controls for the player on foot, 1 those for a vehicle.
    /// </summary>
    public void SwitchPlayer(int player)
    {
        playerControls.SetActive(player == 0);
        vehicleControls.SetActive(player == 1);
    }

    public void TaskComplete()
    {
        tasksDone++;
        if (tasksDone >= levelTasks)
        {
            levelCompletePanel.SetActive(true);
        }
    }

    public void GameLoose(int reason)
    {
        levelFailedPanel.SetActive(true);
    }
}
