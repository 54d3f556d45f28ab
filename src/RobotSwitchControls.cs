/*
 * Hands control from the robot carrying this component back to the third-person character when the
 * ExitControl button is clicked. OnSwitchPress retargets the minimap and the follow camera, swaps
 * the two control canvases and re-enables the character's input. If isLoaded is true, it also
 * parents the robot to Trolley, strips it down and retags it CarOff. If isParked is true, it
 * retags the robot Untagged. Each of these two cases completes a task.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class RobotSwitchControls : MonoBehaviour 
{
    public GameObject TPS;
    public GameObject Trolley;
    public GameObject TPSCamera;

    public CanvasGroup RobotControls, TPSControls;
    public GameObject CounterManager;
    [HideInInspector]
    public bool isLoaded;
    [HideInInspector]
    public bool isParked;

    public Animator LoadAnimation;
    public Animator ParkedAnimator;

    Button ExitRobotButton;

    void Start()
    {
        // Start needs a scene object tagged ExitControl that has a Button, and that button's
        // clicks are routed to OnSwitchPress.
        ExitRobotButton = GameObject.FindGameObjectWithTag("ExitControl").GetComponent<Button>();
        ExitRobotButton.onClick.AddListener(() => { OnSwitchPress(); });
    }

    public void OnSwitchPress()
    {
        GameObject.FindGameObjectWithTag("MiniMap").GetComponent<bl_MiniMap>().m_Target = TPS;

        CanvasControls(RobotControls, 0, false, false);
        CanvasControls(TPSControls, 1, true, true);

        changeCameraTarget();

        // Forward is zeroed in both branches, so the robot's movement animation is stopped
        // whenever control leaves it.
        if (!isLoaded)
        {
            this.gameObject.GetComponent<Animator>().SetFloat("Forward", 0);
        }

        if (isLoaded)
        {
            this.gameObject.GetComponent<Animator>().SetFloat("Forward", 0);

            CounterManager.GetComponent<CounterManager>().loadCounter++;

            // From here on the robot becomes cargo: it is parented to Trolley, its scripts are
            // disabled, and its Rigidbody and character components are destroyed.
            gameObject.transform.parent = Trolley.transform;

            this.gameObject.GetComponent<CollisionDetection>().enabled = false;
            this.gameObject.GetComponent<RobotSwitchControls>().enabled = false;

            print(gameObject.name);
            Destroy(this.gameObject.GetComponent<Rigidbody>());
            Destroy(this.gameObject.GetComponent<ThirdPersonUserControl>());
            Destroy(this.gameObject.GetComponent<ThirdPersonCharacter>());

            this.gameObject.tag = "CarOff";

            GameObject.FindGameObjectWithTag("LoadingPoint").GetComponent<bl_MiniMapItem>().HideItem();

            GameManager.Instance.TaskComplete();
            // The button listener still fires on a disabled component, so clearing the flag keeps
            // a later click from counting the load or completing the task twice.
            isLoaded = false;
        }
        if (isParked)
        {
            GameObject.FindGameObjectWithTag("ParkingPoint").GetComponent<bl_MiniMapItem>().HideItem();

            GameManager.Instance.TaskComplete();
            isParked = false;
            this.gameObject.tag = "Untagged";

        }

    }

    void changeCameraTarget()
    {
        TPSCamera.GetComponent<FollowCamera>().target = TPS.transform;

        TPS.gameObject.GetComponent<ThirdPersonUserControl>().enabled = true;
        if (this.gameObject.GetComponent<ThirdPersonUserControl>())
        {
            this.gameObject.GetComponent<ThirdPersonUserControl>().enabled = false;
        }

        // These are fixed framing values for following TPS, and they overwrite whatever distance,
        // height and Angle the camera had before.
        TPSCamera.GetComponent<FollowCamera>().distance = 6;
        TPSCamera.GetComponent<FollowCamera>().height = 2;
        TPSCamera.GetComponent<FollowCamera>().Angle = 10;
    }

    /// <summary>
    /// Applies one visibility state to a canvas group. The int alpha passed here is only ever 0
    /// (hidden) or 1 (shown).
    /// </summary>
    void CanvasControls(CanvasGroup obj, int alpha, bool interactable, bool blockRaycast)
    {
        obj.alpha = alpha;
        obj.interactable = interactable;
        obj.blocksRaycasts = blockRaycast;
    }

}
