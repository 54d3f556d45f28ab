/*
 * Each frame, tilts Body_T around its local z axis while the slider is pushed above 0.7 or below
 * 0.3, stepping by Body_Speed between minBody and maxBody.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour
{
    public Slider Body_Slider;
    public float angle;
    public float maxBody;
    public float minBody;

    public float Body_Speed;

    public Transform Body_T;
    public GameObject mainCamera;

    void BodyMovement()
    {
        if (Body_Slider.value > 0.7)
        {
            angle = Body_T.transform.localEulerAngles.z;
            // Unity reports euler angles in the range 0 to 360, so values above 180 are mapped to
            // negatives. For example, 350 becomes -10, which lets minBody be negative.
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle < maxBody)
            {
                // The limit is checked before the step, so the angle can overshoot maxBody by up
                // to one Body_Speed.
                Body_T.localEulerAngles += new Vector3(0, 0, Body_Speed);

            }
        }
        else if (Body_Slider.value < 0.3)
        {
            angle = Body_T.transform.localEulerAngles.z;
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle > minBody)
            {
                Body_T.localEulerAngles -= new Vector3(0, 0, Body_Speed);
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        BodyMovement();

        if (Body_Slider.value != 0.5)
        {
            // At the limit the slider pushes toward, it snaps back to 0.5. On level 1, the task
            // completes 5 seconds later.
            if ((angle <= minBody && Body_Slider.value < 0.3) || (angle >= maxBody && Body_Slider.value > 0.7))
            {
                if (GameManager.Instance.CurrentLevel == 1)
                {
                    // Each reset starts its own coroutine, so reaching a limit more than once on
                    // level 1 calls TaskComplete more than once.
                    StartCoroutine(wait());
                }
                Body_Slider.value = 0.5f;
            }
        }
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(5f);
        GameManager.Instance.TaskComplete();
    }

    
}
