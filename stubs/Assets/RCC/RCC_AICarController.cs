// Stand-in for Realistic Car Controller's AI driver (RCC_AICarController), with the game's racer
// types: which waypoints it follows and how well it races. Nothing is driven: while enabled it
// marks its car as driven from outside (EnableMe), so the player's inputs don't reach it.
using UnityEngine;

public class RCC_AICarController : MonoBehaviour
{
    public enum RacerType
    {
        Beginner,
        Basic,
        Pro
    }

    public RCC_AIWaypointsContainer waypointsContainer;
    public RacerType Racer = RacerType.Basic;

    /// <summary>
    /// Turns the AI on: it takes its car over from the player's inputs.
    /// </summary>
    public void EnableMe()
    {
        enabled = true;
        RCC_CarControllerV3 car = GetComponent<RCC_CarControllerV3>();
        if (car != null)
        {
            car.externalController = true;
        }
    }
}
