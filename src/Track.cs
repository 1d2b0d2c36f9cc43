/*
 * Inspector data for a track: the waypoint parent transform plus the smoothing and collider
 * settings.
 */
using UnityEngine;

public class Track : MonoBehaviour
{
    [HideInInspector]
    public int iterations = 0;
    public Transform Path; //contains the wayoints

    public float smooth = 0.25f;

    public int EveryWaypointCollider = 5;

}
