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

    /// <summary>
    /// The styling part groups in the CarSettings order (bodies, hoods, roofs, spoilers, wheels);
    /// each child of a group is one part.
    /// </summary>
    public Transform[] Parts = new Transform[0];
    public Renderer[] BodyRenderers = new Renderer[0];
    public Renderer[] WheelRenderers = new Renderer[0];

    /// <summary>
    /// The collider that meets light obstacles (cones), off unless the level has them.
    /// </summary>
    public GameObject ObstacleCollider;

    /// <summary>
    /// Chase only: 1 at the start, a quarter less for each police hit; the race ends at 0.
    /// </summary>
    [HideInInspector] public float health = 1f;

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
    /// The player's run recorded from the start, one pose a physics step, or the kept run a ghost
    /// car replays at the same rate.
    /// </summary>
    [HideInInspector] public Ghost ghost;

    private const float PoliceHit = 0.25f;
    /// <summary>
    /// Gymkhana points an obstacle hit costs.
    /// </summary>
    private const float FoulPoints = 10f;
    private const int GhostLayer = 11;

    /// <summary>
    /// True from the start to this car's finish; its own clock runs meanwhile, so a racer still on
    /// the track holds the time of the race so far.
    /// </summary>
    private bool racing;
    private bool replaying;
    private int sample;

    /// <summary>
    /// Finds the car's controller and AI.
    /// </summary>
    public void Setup(bool isPlayer)
    {
        carController = GetComponent<RCC_CarControllerV3>();
        ai = GetComponent<RCC_AICarController>();
        isBot = !isPlayer;
    }

    public void MakeCarPlayer(CarSettings settings, int difficult)
    {
        Apply(settings);
        isBot = false;
        gameObject.tag = "Player";
        ai.enabled = false;
        GetComponent<InputRecorder>().record = true;
    }

    /// <summary>
    /// Difficulty 0, 1 and 2 give the beginner, basic and pro racer, as for the police.
    /// </summary>
    public void MakeCarBot(CarSettings settings, int difficult, bool ghostBot)
    {
        Apply(settings);
        isBot = true;
        gameObject.tag = "Bot";
        carController.SetDelay(difficult);
        ai.Racer = (RCC_AICarController.RacerType)Mathf.Clamp(difficult, 0, 2);
        ai.EnableMe();
        if (ghostBot)
        {
            LookGhost();
        }
    }

    /// <summary>
    /// The ghost layer does not meet the cars' layer in a Time race; it is drawn as a ghost.
    /// </summary>
    private void LookGhost()
    {
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = GhostLayer;
        }
        foreach (Renderer r in BodyRenderers)
        {
            r.material = GameManager.Access.painter.GhostMaterial;
        }
    }

    /// <summary>
    /// The player's drag car drives on auto gas (no controls are shown) and its RPM fills the panel.
    /// </summary>
    public void MakeCarDrag(CarSettings settings, bool isPlayer, RpmPanel rpmPanel)
    {
        if (isPlayer)
        {
            MakeCarPlayer(settings, 0);
            carController.autoGas = true;
            rpmPanel.vehicle = carController;
        }
        else
        {
            MakeCarBot(settings, lm.getSessionSettings().Difficult, false);
        }
    }

    /// <summary>
    /// The kept run replayed from the start on its own slot: kinematic, untagged, driven by nothing.
    /// </summary>
    public void MakeCarGhost(Ghost ghost)
    {
        Setup(false);
        this.ghost = ghost;
        replaying = true;
        carPositionId = ghost.CarPosition;
        gameObject.tag = "Untagged";
        GetComponent<Rigidbody>().isKinematic = true;
        carController.enabled = false;
        LookGhost();
    }

    /// <summary>
    /// Tuning values to the controller and wheels, parts and colours to the car. The racer is
    /// named by its place in the race, and so is its object.
    /// </summary>
    private void Apply(CarSettings settings)
    {
        carSettings = settings;
        float[] tuning = settings.GetTunning();
        carController.engineTorque = tuning[1];
        carController.maxspeed = tuning[2];
        carController.brakeTorque = tuning[3];
        carController.gearShiftingDelay = tuning[4];
        carController.steerAngle = tuning[5];
        carController.highspeedsteerAngle = tuning[6];
        carController.highspeedsteerAngleAtspeed = tuning[7];
        foreach (RCC_WheelCollider w in carController.allWheelColliders)
        {
            Vector3 p = w.transform.localPosition;
            w.transform.localPosition = new Vector3(Mathf.Sign(p.x) * tuning[8], p.y, p.z);
            w.suspensionSpring = tuning[9];
            w.suspensionDamper = tuning[10];
            w.suspensionDistance = tuning[11];
        }
        int[] items = settings.GetStylingItems();
        for (int i = 0; i < Parts.Length; i++)
        {
            for (int j = 0; j < Parts[i].childCount; j++)
            {
                Parts[i].GetChild(j).gameObject.SetActive(j == items[i]);
            }
        }
        Painter painter = GameManager.Access.painter;
        foreach (Renderer r in BodyRenderers)
        {
            painter.Paint(r.material, settings.BodyColor);
        }
        foreach (Renderer r in WheelRenderers)
        {
            painter.Paint(r.material, settings.WheelsColor);
        }
        RacerName = "Racer " + (carID + 1);
        name = "Racer" + (carID + 1);
        carController.Init(this);
        carController.canControl = false;
    }

    /// <summary>
    /// The player's run is recorded from here and may be kept as the track's ghost.
    /// </summary>
    public void StartRace()
    {
        racing = true;
        time = 0f;
        carController.canControl = true;
        if (!isBot)
        {
            ghost = new Ghost { Vehicle = Vehicle, CarPosition = carPositionId };
            saveThisToGhost = true;
        }
    }

    public void FinishRace()
    {
        racing = false;
        carController.canControl = false;
    }

    public void UseObstacleCollider()
    {
        if (ObstacleCollider != null)
        {
            ObstacleCollider.SetActive(true);
        }
    }

    /// <summary>
    /// The tutorial's car, raced without a session.
    /// </summary>
    public void InitForTesting(bool isPlayer)
    {
        Setup(isPlayer);
        lm = FindObjectOfType<LevelManager>();
        if (isPlayer)
        {
            gameObject.tag = "Player";
        }
        carController.Init(this);
    }

    private void Update()
    {
        if (racing)
        {
            time += Time.deltaTime;
        }
    }

    private void FixedUpdate()
    {
        if (!racing || ghost == null)
        {
            return;
        }
        if (!replaying)
        {
            ghost.positions.Add(transform.position);
            ghost.rotations.Add(transform.rotation);
        }
        else if (sample < ghost.positions.Count)
        {
            transform.position = ghost.positions[sample];
            transform.rotation = ghost.rotations[sample];
            sample++;
        }
    }

    /// <summary>
    /// The finish line is reported once. The player's car also counts gymkhana fouls on obstacles
    /// and, in a chase, police hits.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (!racing)
        {
            return;
        }
        if (other.CompareTag("Finish"))
        {
            racing = false;
            lm.CarIsFinished(carID);
            return;
        }
        if (isBot)
        {
            return;
        }
        if (GameMode == GameSessionSettings.GameModes.Gymkhana && (other.GetComponentInParent<StreetCone>() != null || other.GetComponentInParent<RoadStopBlock>() != null))
        {
            lm.GymkhanaFoul(FoulPoints);
        }
        CarGameManager police = other.GetComponentInParent<CarGameManager>();
        if (GameMode == GameSessionSettings.GameModes.Chase && police != null && police.isBot)
        {
            health -= PoliceHit;
            if (health <= 0f)
            {
                racing = false;
                lm.CarIsFinished(carID);
            }
        }
    }
}
