/*
 * Reacts to trigger zones by tag. A car-tagged object marks itself loaded or parked on its robot
 * controls, while a truck-tagged one sets its own flags. Each shows the highlighter and fires an
 * animation on entry, then hides it and clears the flag on exit. The tag is read once at start, so
 * a later tag change does not switch branches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class CollisionDetection : MonoBehaviour
{
    public GameObject highlighter;
    public Animator LoadAnimator;
    public Animator ParkedAnimator;
    public Animator TruckLoadAnimator;
    public Animator TruckParkedAnimator;
    public bool carLoaded, carParked, truckLoaded, truckParked;
    string myTag;
    public GameObject timerImage;
    public Image timerImageForground;

    private void Start()
    {
        // Cached once; the trigger handlers compare against this copy, while Update checks the
        // live tag.
        myTag = gameObject.tag;
    }

    private void Update()
    {
        if (gameObject.CompareTag("Car"))
        {
            // Reapplied every frame while tagged Car, so any other value set for this distance is
            // overwritten.
            gameObject.GetComponent<ThirdPersonCharacter>().m_GroundCheckDistance = 0.3f;
        }
    }

    private void OnTriggerEnter(Collider obj)
    {
        if (myTag == "Car")
        {
            if (obj.CompareTag("LoadingPoint"))
            {
                highlighter.SetActive(true);
                gameObject.GetComponent<RobotSwitchControls>().isLoaded = true;
                LoadAnimator.SetTrigger("Loaded");
            }
            else if (obj.CompareTag("ParkingPoint"))
            {
                highlighter.SetActive(true);
                gameObject.GetComponent<RobotSwitchControls>().isParked = true;
                ParkedAnimator.SetTrigger("Parked");
            }
        }
        else if (myTag == "Truck")
        {
            if (obj.CompareTag("TruckLoadingPoint"))
            {
                highlighter.SetActive(true);
                // Cleared again on exit, so it holds only while the truck stays inside the loading
                // zone.
                truckLoaded = true;
                TruckLoadAnimator.SetTrigger("Loaded");
            }
            else if (obj.CompareTag("TruckParkingPoint"))
            {
                highlighter.SetActive(true);
                // Reaching the parking point counts as parked only when the truck's controller
                // reports a load; the highlighter shows either way.
                if (gameObject.GetComponent<RCC_EnterExitCar>().truckLoad)
                {
                    truckParked = true;
                    TruckParkedAnimator.SetTrigger("Parked");
                }
            }
        }
    }

    private void OnTriggerExit(Collider obj)
    {
        if (myTag == "Car")
        {
            if (obj.CompareTag("LoadingPoint"))
            {
                highlighter.SetActive(false);
                gameObject.GetComponent<RobotSwitchControls>().isLoaded = false;
            }
            else if (obj.CompareTag("ParkingPoint"))
            {
                highlighter.SetActive(false);
                gameObject.GetComponent<RobotSwitchControls>().isParked = false;
            }
        }
        else if (myTag == "Truck")
        {
            if (obj.CompareTag("TruckLoadingPoint"))
            {
                highlighter.SetActive(false);
                truckLoaded = false;
            }
            else if (obj.CompareTag("TruckParkingPoint"))
            {
                highlighter.SetActive(false);
                truckParked = false;
            }
        }
    }
}
