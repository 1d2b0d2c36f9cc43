using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One racer, on each car prefab beside the RCC controller and AI: makes the car the player, a
/// bot, a drag racer or a replaying ghost, and reports its finish to the level.
/// </summary>
public class CarGameManager : MonoBehaviour
{
    /// <summary>
    /// A run kept as the track's ghost: the car, its spawn slot and the poses recorded while
    /// racing.
    /// </summary>
    [Serializable]
    public class Ghost
    {
        public Garage.AwalibleVehicles Vehicle;
        public int CarPosition;
        public List<Vector3> positions = new List<Vector3>();
        public List<Quaternion> rotations = new List<Quaternion>();
    }

    public Garage.AwalibleVehicles Vehicle;

    [HideInInspector] public LevelManager lm;
    [HideInInspector] public RCC_CarControllerV3 carController;
    [HideInInspector] public RCC_AICarController ai;
    [HideInInspector] public GameSessionSettings.GameModes GameMode;
    [HideInInspector] public CarSettings carSettings;

    [HideInInspector] public int carID;
    [HideInInspector] public int carPositionId;
    [HideInInspector] public float time;
    [HideInInspector] public float bestTime;
    [HideInInspector] public string RacerName;
    [HideInInspector] public bool isBot;
    [HideInInspector] public bool saveThisToGhost;

    /// <summary>
    /// Finds the car's controller and AI.
    /// </summary>
    public void Setup(bool isPlayer)
    {
        carController = GetComponent<RCC_CarControllerV3>();
        ai = GetComponent<RCC_AICarController>();
    }

    public void MakeCarPlayer(CarSettings settings, int difficult)
    {
        carSettings = settings;
    }

    public void MakeCarBot(CarSettings settings, int difficult, bool ghostBot)
    {
        carSettings = settings;
        isBot = true;
    }

    public void MakeCarDrag(CarSettings settings, bool isPlayer, RpmPanel rpmPanel)
    {
        carSettings = settings;
        isBot = !isPlayer;
    }

    public void MakeCarGhost(Ghost ghost)
    {
    }

    public void StartRace()
    {
    }

    public void FinishRace()
    {
    }

    public void UseObstacleCollider()
    {
    }

    /// <summary>
    /// The tutorial's car, raced without a session.
    /// </summary>
    public void InitForTesting(bool isPlayer)
    {
        Setup(isPlayer);
    }
}
