/*
 * Every frame this object sits above y = 5, it calls GameManager.Instance.GameLoose(1).
 */
using UnityEngine;

public class GameOverManager : MonoBehaviour
{
    void Update()
    {
        if (this.gameObject.transform.position.y > 5)
        {
            GameManager.Instance.GameLoose(1);
        }
    }
}
