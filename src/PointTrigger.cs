/*
 * On each trigger entry, reports itself to path while passed is still false.
 */
using UnityEngine;

public class PointTrigger : MonoBehaviour
{

    [HideInInspector]
    public TrajectorySpline path;
    public bool passed = false;

    void OnTriggerEnter()
    {
        if (!passed)
        {
            path.PassedPoint(this);
        }
    }
}
