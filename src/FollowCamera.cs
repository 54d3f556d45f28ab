using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public Transform target;
    public float distance;
    public float height;
    public float Angle;
    bool sideView;

    /// <summary>
    /// Toggles between the view from behind the target and the view from its side.
    /// </summary>
    public void CameraSwitch()
    {
        sideView = !sideView;
    }

    void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        Vector3 away = sideView ? target.right : target.forward * -1;
        transform.position = target.position + away * distance + new Vector3(0, height, 0);
        transform.rotation = Quaternion.Euler(Angle, target.eulerAngles.y + (sideView ? -90 : 0), 0);
    }
}
