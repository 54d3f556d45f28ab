/*
 * When a Player-tagged collider enters this trigger, it calls the main camera's
 * FollowCamera.CameraSwitch and shows Slider. When that collider leaves, it calls CameraSwitch
 * again and hides Slider.
 */
using UnityEngine;

public class RampCameraSwitch : MonoBehaviour
{
    public GameObject MainCamera;
    public GameObject Slider;


    void OnTriggerEnter(Collider player)
    {
        if (player.CompareTag("Player"))
        {
            MainCamera.GetComponent<FollowCamera>().CameraSwitch();
            Slider.SetActive(true);
        }
    }

    void OnTriggerExit(Collider player)
    {
        if (player.CompareTag("Player"))
        {
            MainCamera.GetComponent<FollowCamera>().CameraSwitch();
            Slider.SetActive(false);
        }
    }
}
