// Stand-in for Realistic Car Controller's car (RCC_CarControllerV3), with the game's additions
// (flares, offroad switch, drift counter, AI delay): a plain controller. Nothing is simulated: the
// engine, brake, steering and suspension values the game tunes are kept, speed plainly follows the
// pedals and moves the car along its forward each physics step, and the player's inputs are read
// from the virtual axes while the car can be controlled and no AI drives it. The gears split the
// top speed evenly: currentGear follows the speed and engineRPM runs from minEngineRPM to
// maxEngineRPM within each gear. driftCounter grows by the steering (0..1) times speed / 50 a
// second while the car goes over 30 km/h.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class RCC_CarControllerV3 : MonoBehaviour
{
    // Wheels and body
    public GameObject chassis;

    [SerializeField]
    private LightSystem lightSystem;

    // State
    public bool canControl = true;
    public bool externalController = false;
    public bool AllowOffroad = true;
    public bool automaticGear = true;

    /// <summary>
    /// Speed in km/h: the player's gas adds 10 a second up to maxspeed, the brake takes 30 away;
    /// otherwise it keeps the value the host may set.
    /// </summary>
    public float speed;

    /// <summary>
    /// Drift points gathered in the race: they grow while the car steers at speed (see the top).
    /// </summary>
    public float driftCounter;

    // Inputs, 0..1 (steerInput -1..1)
    public float gasInput;
    public float brakeInput;
    public float steerInput;
    public float handbrakeInput;

    // Engine and drivetrain, as the game's tuning sets them
    public float engineTorque = 2000f;
    public float maxspeed = 220f;
    public float brakeTorque = 2000f;
    public float gearShiftingDelay = 0.35f;
    public float minEngineRPM = 1000f;
    public float maxEngineRPM = 7000f;
    public float engineRPM;
    public int currentGear;
    public int totalGears = 6;

    // Steering
    public float steerAngle = 40f;
    public float highspeedsteerAngle = 15f;
    public float highspeedsteerAngleAtspeed = 100f;

    // Driving aids, from the game's options (SetupCarSystems)
    public bool ABS = true;
    public bool TCS = true;
    public bool ESP = true;
    public bool tractionHelper = true;
    public float tractionHelperStrength = 0.5f;
    public float steerSensitivity = 1f;
    public bool autoGas;
    public bool handbrakeAsBrake;
    public int driftSize = 1;

    // Sound caps, from RCC_Settings (SetupSoundsVol)
    public float maxBrakeSoundVolume;
    public float maxCrashSoundVolume;
    public float maxWindSoundVolume;
    public float maxGearShiftingSoundVolume;

    /// <summary>
    /// The racer this car belongs to, set by Init.
    /// </summary>
    public CarGameManager racer;

    private RCC_WheelCollider[] wheels;

    /// <summary>
    /// The car's headlight flares: the LightSystem below the car, found on first use.
    /// </summary>
    public LightSystem ls
    {
        get
        {
            if (lightSystem == null)
            {
                lightSystem = GetComponentInChildren<LightSystem>(true);
            }
            return lightSystem;
        }
        set { lightSystem = value; }
    }

    /// <summary>
    /// The car's wheels: the RCC_WheelColliders below the car, found on first use.
    /// </summary>
    public RCC_WheelCollider[] allWheelColliders
    {
        get
        {
            if (wheels == null || wheels.Length == 0)
            {
                wheels = GetComponentsInChildren<RCC_WheelCollider>(true);
            }
            return wheels;
        }
    }

    private void Awake()
    {
        if (chassis == null)
        {
            chassis = gameObject;
        }
    }

    /// <summary>
    /// Makes the car the racer's: takes the driving aids and the sound caps of the game's options.
    /// </summary>
    public void Init(CarGameManager racer)
    {
        this.racer = racer;
        SetupCarSystems();
        SetupSoundsVol();
    }

    /// <summary>
    /// The AI's reaction delay by difficulty: the AI stand-in drives nothing, so nothing is kept.
    /// </summary>
    public void SetDelay(int difficult)
    {
    }

    /// <summary>
    /// Takes the driving aids and control options from RCC_Settings.GameSettings.
    /// </summary>
    public void SetupCarSystems()
    {
        RCC_Settings.Options options = RCC_Settings.Instance.GameSettings;
        ABS = options.ABS;
        TCS = options.TCS;
        ESP = options.ESP;
        tractionHelperStrength = options.TractionHelperStrength;
        tractionHelper = tractionHelperStrength > 0f;
        steerSensitivity = options.ControlSens;
        autoGas = options.AutoGas;
        handbrakeAsBrake = options.HandbrakeAsBrake;
        driftSize = options.DriftSize;
    }

    /// <summary>
    /// Takes the sound caps from RCC_Settings.
    /// </summary>
    public void SetupSoundsVol()
    {
        RCC_Settings settings = RCC_Settings.Instance;
        maxBrakeSoundVolume = settings.maxBrakeSoundVolume;
        maxCrashSoundVolume = settings.maxCrashSoundVolume;
        maxWindSoundVolume = settings.maxWindSoundVolume;
        maxGearShiftingSoundVolume = settings.maxGearShiftingSoundVolume;
    }

    private void Update()
    {
        if (externalController)
        {
            return;
        }
        if (!canControl)
        {
            gasInput = 0f;
            brakeInput = 0f;
            steerInput = 0f;
            handbrakeInput = 0f;
            return;
        }
        float vertical = CrossPlatformInputManager.GetAxis("Vertical");
        brakeInput = Mathf.Clamp01(-vertical);
        // A released brake's smoothed axis settles near 0, never quite on it.
        gasInput = autoGas && brakeInput < 0.01f ? 1f : Mathf.Clamp01(vertical);
        steerInput = Mathf.Clamp(CrossPlatformInputManager.GetAxis("Horizontal") * steerSensitivity, -1f, 1f);
        speed = Mathf.Clamp(speed + (gasInput * 10f - brakeInput * 30f) * Time.deltaTime, 0f, maxspeed);
    }

    private void FixedUpdate()
    {
        transform.position += transform.forward * (speed / 3.6f * Time.fixedDeltaTime);
    }

    private void LateUpdate()
    {
        float gearSpeed = maxspeed / totalGears;
        currentGear = Mathf.Min((int)(speed / gearSpeed), totalGears - 1);
        engineRPM = Mathf.Lerp(minEngineRPM, maxEngineRPM, speed / gearSpeed - currentGear);
        if (speed > 30f)
        {
            driftCounter += Mathf.Abs(steerInput) * speed / 50f * Time.deltaTime;
        }
    }
}
