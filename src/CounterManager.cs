/*
 * Holds a load counter and the cameraOnTps flag, initially true.
 */
using UnityEngine;

public class CounterManager : MonoBehaviour
{
    public int loadCounter;
    public bool cameraOnTps = true;
}
