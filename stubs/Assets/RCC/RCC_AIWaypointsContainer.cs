// Stand-in for Realistic Car Controller's waypoint route (RCC_AIWaypointsContainer), with the
// game's chase target: the route's points in order and the car the police chase.
using System.Collections.Generic;
using UnityEngine;

public class RCC_AIWaypointsContainer : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();

    /// <summary>
    /// The car chased along this route.
    /// </summary>
    public Transform target;
}
