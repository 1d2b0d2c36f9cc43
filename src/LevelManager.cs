/*
 * Runs one race session in a Unity scene. Start reads the session settings from GameManager, sets
 * the sky and light for the time of day, and spawns the player, bot, ghost or drag cars at spawn
 * points according to the game mode. StartRace releases every racer and sets game, after which
 * Update advances or drains the shared time field each frame. Cars report through CarIsFinished,
 * which stamps time onto the racer and, on the player's first finish (or any first finisher in Bet
 * mode), calls FinishRace. FinishProcess then judges the result per mode, scales money and XP,
 * shows the finish screen and logs an analytics event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SmartLocalization;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Random = UnityEngine.Random;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Filled in Start from every RCC_AIWaypointsContainer in the scene; LoadCar gives each car a
    /// random one, and Chase mode uses the first.
    /// </summary>
    [HideInInspector] public RCC_AIWaypointsContainer[] Waypoints;

    public delegate void RaceFinished(GameSessionSettings session, bool isWinner, int DriftPoints, int XPPoints, int Money);

    public static event RaceFinished OnRaceFinished;

    /// <summary>
    /// Car prefabs searched by GetCarId; a vehicle not found here falls back to entry 0.
    /// </summary>
    public CarGameManager[] AwalibleCars;

    [HideInInspector] public RCC_Skidmarks smm;

    [HideInInspector] public GameUI gameUI;

    [HideInInspector] public CamFollow cam;

    public PoliceSpawner pc;

    /// <summary>
    /// Indexed by the position ids Start computes; Circle mode replaces this array with the four
    /// children of the object tagged CircleRaceSpawnPoints.
    /// </summary>
    public Transform[] spawnPoints;

    /// <summary>
    /// Shared race clock. It counts up from 0 in timed modes, and counts down in Drift (from 60
    /// seconds) and Gymkhana (from targetResult times 2.5, as points). CarIsFinished copies it onto
    /// each finishing racer.
    /// </summary>
    public float time;

    public bool doLevelHaveLightObstacles;

    public bool allowOffroad;

    /// <summary>
    /// Index in Racers of the car the camera follows in a bet; FinishProcess compares winnerId with
    /// it to decide a bet win.
    /// </summary>
    private int camFollowID;

    [HideInInspector] public List<CarGameManager> Racers = new List<CarGameManager>();

    /// <summary>
    /// Starts at -1 so the first car to finish gets position 0; StartRace resets it.
    /// </summary>
    private int FinishCarPosition = -1;

    /// <summary>
    /// Set by StartRace and gates the clock in Update; FinishProcess clears it only for Gymkhana
    /// and Drift.
    /// </summary>
    [HideInInspector] public bool game;

    /// <summary>
    /// Time.time of the last accepted Gymkhana foul, used for the two-second cooldown.
    /// </summary>
    private float LastFoul;

    /// <summary>
    /// Throttles result text updates to at most one per 0.05 seconds of game time.
    /// </summary>
    private float lastTimeUpdate;

    private GameSessionSettings settings;

    /// <summary>
    /// Index in Racers of the player's car. It is 0 in most modes because the player is loaded
    /// first; in Time mode it is the last car loaded, after any ghost or bot.
    /// </summary>
    private int playerId;
    private float opponentAccelerationRating;
    /// <summary>
    /// Stake accepted by SetBetMoneyCount; a bet win pays twice this, a loss pays nothing.
    /// </summary>
    private int PlayerBetSize = 0;

    private bool useAdBoost;

    public GameSessionSettings getSessionSettings()
    {
        return settings;
    }

    IEnumerator CheckInternetConnection()
    {
        var www = new WWW("http://google.com");
        yield return www;
    }
    
    /// <summary>
    /// Difficult 1 and 2 raise prizes in FinishProcess; Start also passes it to cars and adds it to
    /// the player rating for bot strength.
    /// </summary>
    public void SetDifficult(int d) => settings.Difficult = d;

    /// <summary>
    /// Set once the player's finish is handled; it stops CarIsFinished from finishing the race
    /// again and freezes the timer text.
    /// </summary>
    private bool PlayerFinished;
    /// <summary>
    /// Racer index of the car whose finish ended the race; Bet mode reads it to rank rows and
    /// decide the win.
    /// </summary>
    private int winnerId;
    private RCC_Settings GameSettings;

    /// <summary>
    /// Shows or hides each racer's ls object to match the Flares setting.
    /// </summary>
    public void CheckFlares()
    {
        foreach (var racer in Racers)
        {
            racer.carController.ls.gameObject.SetActive(GameSettings.GameSettings.Flares);
        }
    }
    /// <summary>
    /// Passes camMode to each racer's ls before applying the Flares setting, as CheckFlares does.
    /// </summary>
    public void SetupFlares(int camMode)
    {
        foreach (var racer in Racers)
        {
            racer.carController.ls.SetupFlares(camMode);
            racer.carController.ls.gameObject.SetActive(GameSettings.GameSettings.Flares);
        }
    }

    /// <summary>
    /// FinishProcess never yields before its final yield break, so all of its work runs inside this
    /// StartCoroutine call.
    /// </summary>
    public void FinishRace()
    {
        StartCoroutine(FinishProcess());
    }

    IEnumerator FinishProcess()
    {
        var isGhost = false;

        // In these two count-down modes, Update calls FinishRace every frame while time is below
        // 1, so clearing game stops the repeated calls.
        if (settings.GameMode == GameSessionSettings.GameModes.Gymkhana || settings.GameMode == GameSessionSettings.GameModes.Drift)
        {
            game = false;
        }

        if (settings.GameMode == GameSessionSettings.GameModes.Chase)
        {
            pc.FinishChase();
        }

        PlayerFinished = true;
        Racers[playerId].FinishRace();

        // Difficulty 0, or any value other than 1 and 2, leaves prizes unscaled.
        var difMultiplier = 1f;

        switch (settings.Difficult)
        {
            case 1:
                difMultiplier = 1.15f;
                break;
            case 2:
                difMultiplier = 1.25f;
                break;
        }

        // If the scaled prize is a multiple of 5 it is kept as is; otherwise it is floored to
        // tens, as the track card shows it. Example: prize 1000 at difficulty 1 gives 1150, kept;
        // prize 1010 gives 1161.5, which becomes 1160.
        var money = (int) ((settings.MoneyPrize * difMultiplier) % 5 == 0
            ? settings.MoneyPrize * difMultiplier
            : Mathf.FloorToInt(settings.MoneyPrize * difMultiplier * 0.1f) * 10);
        // XP is rounded the same way: 120 XP at difficulty 2 gives exactly 150, which is kept; 130
        // gives 162.5, which becomes 160.
        var xp = (int) ((settings.XPPrize * difMultiplier) % 5 == 0
            ? settings.XPPrize * difMultiplier
            : Mathf.FloorToInt(settings.XPPrize * difMultiplier * 0.1f) * 10);
        // Counted on every finish, whether the player wins or loses.
        GameManager.Access.Player.totalRaces++;

        // Player time rounded to hundredths, e.g. 63.4567 becomes 6345.67, then 6346, then 63.46.
        var result = Mathf.Round(Racers[playerId].time * 100) * 0.01f;


        // 999 serves as the comparison bar in Time mode when no best time has been saved.
        float otherResult = 999;
        // Circle has four racers, other modes two; Bet, Gymkhana and Drift replace this array
        // below.
        GameUI.ResultInfoPanel[] panels = new GameUI.ResultInfoPanel[settings.GameMode == GameSessionSettings.GameModes.Circle ? 4 : 2];
        var isWinner = false;
        string NameStr = String.Empty;
        float multiplier = 1f;
        // Multiplies the drift bonus; Bet sets it to 0 so no drift bonus is given.
        var resultsCount = 1;
        switch (settings.GameMode)
        {
            case GameSessionSettings.GameModes.Time:
                isGhost = true;
                // Lower time wins, and a BestResult of -1 means no saved best. The bar is the
                // faster of best and target: with no best and a target of 60, 999 > 60 so the bar
                // is 60, labelled target; with a best of 55, the bar is 55, labelled Your best.
                otherResult = settings.BestResult == -1 ? 999 : settings.BestResult;
                if (otherResult > settings.targetResult)
                {
                    otherResult = settings.targetResult;
                    NameStr = LanguageManager.Instance.GetTextValue("target");
                }
                else
                {
                    NameStr = LanguageManager.Instance.GetTextValue("Your best");
                }

                // Only a strictly faster time wins; a tie loses.
                isWinner = otherResult > result;
                if (isWinner)
                {
                    settings.BestResult = result;
                    // Stores the new best under saveName; clearing saveThisToGhost changes the
                    // flag later passed to ShowFinishUI.
                    ObscuredPrefs.SetFloat(settings.saveName, result);
                    Racers[playerId].saveThisToGhost = false;
                }

                // The winning side is always put in row 0, so the winner is listed first.
                panels[isWinner ? 0 : 1] = new GameUI.ResultInfoPanel(LanguageManager.Instance.GetTextValue("You"), result.ToString(), isWinner, true, GameUI.ResultInfoPanel.ResultIconType.Time);
                panels[isWinner ? 1 : 0] = new GameUI.ResultInfoPanel(NameStr, otherResult.ToString(),
                    !isWinner, false, GameUI.ResultInfoPanel.ResultIconType.Time);
                break;
            case GameSessionSettings.GameModes.Chase:
                // In Chase a higher result wins, so a missing best counts as 0 and the bar is the
                // larger of best and target.
                otherResult = settings.BestResult == -1 ? 0 : settings.BestResult;
                if (otherResult < settings.targetResult)
                {
                    otherResult = settings.targetResult;
                    NameStr = LanguageManager.Instance.GetTextValue("target");
                }
                else
                {
                    NameStr = LanguageManager.Instance.GetTextValue("Your best");
                }

                isWinner = otherResult < result;
                if (isWinner)
                {
                    settings.BestResult = result;
                    ObscuredPrefs.SetFloat(settings.saveName, result);
                    Racers[playerId].saveThisToGhost = false;
                }

                panels[isWinner ? 0 : 1] = new GameUI.ResultInfoPanel(LanguageManager.Instance.GetTextValue("You"), result.ToString(), isWinner, true, GameUI.ResultInfoPanel.ResultIconType.Time);
                panels[isWinner ? 1 : 0] = new GameUI.ResultInfoPanel(NameStr, otherResult.ToString(),
                    !isWinner, false, GameUI.ResultInfoPanel.ResultIconType.Time);
                break;
            case GameSessionSettings.GameModes.Drag:
            case GameSessionSettings.GameModes.Circle:
            case GameSessionSettings.GameModes.Duel:
                // Drag and Duel set the ghost flag; Circle does not.
                isGhost = settings.GameMode != GameSessionSettings.GameModes.Circle;

                // The player starts as the leader and only a strictly faster opponent replaces
                // them, so a tie goes to the player. Rows are indexed by racer, so the racer count
                // must match the panel array length (4 in Circle, 2 otherwise).
                var winnerRow = playerId;
                var fastest = result;
                for (var i = 0; i < Racers.Count; i++)
                {
                    if (i == playerId)
                    {
                        continue;
                    }
                    NameStr = Racers[i].RacerName;
                    otherResult = Mathf.Round(Racers[i].time * 100) * 0.01f;
                    if (otherResult < fastest)
                    {
                        winnerRow = i;
                        fastest = otherResult;
                    }
                    panels[i] = new GameUI.ResultInfoPanel(NameStr, otherResult.ToString(),
                        false, false, GameUI.ResultInfoPanel.ResultIconType.Time);
                }
                isWinner = winnerRow == playerId;

                // Rating rises 0.05 on a win and falls 0.1 on a loss; Start uses it to set bot
                // strength.
                GameManager.Access.Player.ChangeRating(isWinner ? 0.05f : -0.1f);
                panels[playerId] = new GameUI.ResultInfoPanel(LanguageManager.Instance.GetTextValue("You"), result.ToString(), isWinner, true, GameUI.ResultInfoPanel.ResultIconType.Time);
                // Marks the real winner's row, including an opponent's, whose panel was built with
                // isWinner false.
                panels[winnerRow].isWinner = true;
                break;
            case GameSessionSettings.GameModes.Bet:
                // One row per racer in place order: row 0 is the winner, then the rest in racer
                // index order.
                panels = new GameUI.ResultInfoPanel[Racers.Count];
                resultsCount = 0;
                NameStr = Racers[1 - playerId].RacerName;
                // The player wins when the car the camera follows, which SetBetMoneyCount tags on
                // betting, finished first.
                isWinner = winnerId == camFollowID;
                // A win pays double the stake, e.g. 200 becomes 400. XP is fixed at 50, and the
                // loser multiplier below cuts it to 10 while money stays 0.
                money = isWinner ? PlayerBetSize * 2 : 0;
                xp = 50;

                panels[0] = new GameUI.ResultInfoPanel(isWinner ? LanguageManager.Instance.GetTextValue("You") : Racers[winnerId].RacerName, (Mathf.Round(Racers[winnerId].time * 100) * 0.01f).ToString(), isWinner, isWinner, GameUI.ResultInfoPanel.ResultIconType.Time);
                var j = 0;
                var indexPosition = 1;
                while (j < Racers.Count)
                {
                    if (j != winnerId)
                    {
                        panels[indexPosition] = new GameUI.ResultInfoPanel(j == camFollowID ? LanguageManager.Instance.GetTextValue("You") : Racers[j].RacerName, (Mathf.Round(Racers[j].time * 100) * 0.01f).ToString(), j == winnerId, j == camFollowID, GameUI.ResultInfoPanel.ResultIconType.Time);
                        indexPosition++;
                    }
                    j++;
                }
                break;
            case GameSessionSettings.GameModes.Gymkhana:
                isGhost = true;
                // In Gymkhana more points win, so a missing best counts as 0 and the bar is the
                // larger of best and target.
                otherResult = settings.BestResult == -1 ? 0 : settings.BestResult;
                if (otherResult < settings.targetResult)
                {
                    otherResult = settings.targetResult;
                    NameStr = LanguageManager.Instance.GetTextValue("target");
                }
                else
                {
                    NameStr = LanguageManager.Instance.GetTextValue("Your best");
                }

                panels = new GameUI.ResultInfoPanel[2];
                // The score is the remaining points on the clock rounded, e.g. 123.6 becomes 124,
                // not the racer's finish time.
                result = Mathf.Round(time);
                isWinner = result > otherResult;
                if (isWinner)
                {
                    settings.BestResult = result;
                    ObscuredPrefs.SetFloat(settings.saveName, result);
                }
                panels[isWinner ? 0 : 1] = new GameUI.ResultInfoPanel(LanguageManager.Instance.GetTextValue("You"), result.ToString(), isWinner, true, GameUI.ResultInfoPanel.ResultIconType.GymkhanaPoints);
                panels[isWinner ? 1 : 0] = new GameUI.ResultInfoPanel(NameStr, otherResult.ToString(),
                    !isWinner, false, GameUI.ResultInfoPanel.ResultIconType.GymkhanaPoints);
                break;
            case GameSessionSettings.GameModes.Drift:
                // Drift points are driftCounter times 100 rounded, e.g. 12.347 gives 1234.7, which
                // becomes 1235.
                result = Mathf.Round(Racers[playerId].carController.driftCounter * 100);
                otherResult = settings.BestResult == -1 ? 0 : settings.BestResult;
                if (otherResult < settings.targetResult)
                {
                    otherResult = settings.targetResult;
                    NameStr = LanguageManager.Instance.GetTextValue("target");
                }
                else
                {
                    NameStr = LanguageManager.Instance.GetTextValue("Your best");
                }

                panels = new GameUI.ResultInfoPanel[2];

                isWinner = result > otherResult;
                if (isWinner)
                {
                    settings.BestResult = result;
                    ObscuredPrefs.SetFloat(settings.saveName, result);
                }

                panels[isWinner ? 0 : 1] = new GameUI.ResultInfoPanel(LanguageManager.Instance.GetTextValue("You"), result.ToString(), isWinner, true, GameUI.ResultInfoPanel.ResultIconType.DriftPoints);
                panels[isWinner ? 1 : 0] = new GameUI.ResultInfoPanel(NameStr, otherResult.ToString(),
                    !isWinner, false, GameUI.ResultInfoPanel.ResultIconType.DriftPoints);
                break;
        }

        // Losers keep 20 percent, e.g. money 1150 becomes 230 and XP 150 becomes 30.
        if (!isWinner)
        {
            multiplier = 0.2f;
        }

        // Records 1 for a win and -1 for a loss on GameManager.
        GameManager.Access.lastGameResult = isWinner ? 1 : -1;

        money = (int) (money * multiplier);
        xp = (int) (xp * multiplier);

        // driftCounter times 10 is truncated, scaled by resultsCount (0 in Bet, otherwise 1) and
        // capped at 100. For example, 7.38 gives 73, and 15 gives 150, which is capped to 100.
        var driftResult = (int) (Racers[playerId].carController.driftCounter * 10) * resultsCount;
        driftResult = driftResult > 100 ? 100 : driftResult;

        // The bool after saveThisToGhost is false only in Bet mode.
        gameUI.ShowFinishUI(panels, GameManager.Access.Player.DoBoostActive(), money, xp, driftResult, isWinner,
            Racers[playerId].saveThisToGhost, !(settings.GameMode == GameSessionSettings.GameModes.Bet),
            isGhost);

        var analytics = SocialManager.Access;
        // Logs the final values after difficulty and the loser multiplier are applied.
        analytics.LogEvent("Race finished", 0, new Dictionary<string, object>
        {
            {"Is player winner", isWinner.ToString()},
            {"Money prize", money},
            {"XP prize", xp},
            {"Booster multiplier", GameManager.Access.Player.GetBoostMultiplier()},
            {"Map", settings.currentLevel.ToString()},
            {"Mode", settings.GameMode.ToString()},
            {"Result", result},
            {"Player Rating", GameManager.Access.Player.GetRating()},
            {"AI Difficult", settings.Difficult}
        });

        yield break;
    }
    /// <summary>
    /// Cuts a numeric string to two decimals without rounding: "12.3456" becomes "12.34", while
    /// "12.3" and strings without '.' are returned unchanged.
    /// </summary>
    private string formatToView(string _time)
    {
        if (_time.Contains(".") && _time.Length > _time.IndexOf('.') + 3)
            return _time.Remove(_time.IndexOf('.') + 3);
        else
            return _time;
    }

    /// <summary>
    /// Rounds to hundredths, e.g. 59.987 becomes 5998.7, then 5999, then 59.99; ToString drops
    /// trailing zeros, so 12.50 shows as 12.5.
    /// </summary>
    private string formatToView(float _time)
    {
        return (Mathf.Round(_time * 100) / 100).ToString();
    }

    /// <summary>
    /// Called with the index in Racers of a car that has just finished.
    /// </summary>
    public void CarIsFinished(int id)
    {
        FinishCarPosition++;
        // Each finisher gets the shared clock at that moment, which in Drift and Gymkhana is the
        // remaining countdown.
        Racers[id].time = time;
        // The first qualifying finish ends the race and returns early, so that car is not also
        // sent as an opponent time.
        if (settings.GameMode == GameSessionSettings.GameModes.Bet || id == playerId)
        {
            if (!PlayerFinished)
            {
                winnerId = id;
                FinishRace();
                return;
            }
        }

        // Position 0 is the race winner, which already appears on the finish screen, so it is not
        // sent again. Rows are by racer, but a bet's by place and Time's are You and target or best.
        if (FinishCarPosition != 0 && PlayerFinished && settings.GameMode != GameSessionSettings.GameModes.Time)
        {
            // The opponent's time is rounded to hundredths before display.
            gameUI.UpdateOpponentTime(Mathf.Round(Racers[id].time * 100) * 0.01f, settings.GameMode == GameSessionSettings.GameModes.Bet ? FinishCarPosition : id);
        }
    }

    /// <summary>
    /// Linear search by vehicle; an unknown vehicle returns 0, which selects the first prefab.
    /// </summary>
    private int GetCarId(Garage.AwalibleVehicles car)
    {
        for (var i = 0; i < AwalibleCars.Length; i++)
            if (AwalibleCars[i].Vehicle == car)
                return i;

        return 0;
    }

    /// <summary>
    /// Spawns the car at spawnPoints[spawnPos] with no rotation. carID is its index in Racers, so
    /// load order decides every racer index, including playerId.
    /// </summary>
    private CarGameManager LoadCar(Garage.AwalibleVehicles car, int spawnPos)
    {
        var carObject = (GameObject) Instantiate(AwalibleCars[GetCarId(car)].gameObject,
            spawnPoints[spawnPos].position, Quaternion.identity);

        var racer = carObject.GetComponent<CarGameManager>();
        racer.GameMode = settings.GameMode;

        Racers.Add(racer);
        racer.Setup(false);
        racer.carPositionId = spawnPos;
        racer.carID = Racers.IndexOf(racer);
        racer.lm = this;
        // With no waypoint containers in the scene, the AI container is left as the prefab had it.
        if (Waypoints.Length > 0)
        {
            racer.ai.waypointsContainer = Waypoints[Random.Range(0, Waypoints.Length)];
        }

        if (doLevelHaveLightObstacles)
            racer.UseObstacleCollider();


        racer.carController.AllowOffroad = allowOffroad;
        return racer;
    }



    // Use this for initialization
    private void Start()
    {
        // Looks up the scene's UI, camera and skidmark objects; the code below uses them without
        // null checks.
        gameUI = FindObjectOfType<GameUI>();
        cam = FindObjectOfType<CamFollow>();
        smm = FindObjectOfType<RCC_Skidmarks>();
        Waypoints = FindObjectsOfType<RCC_AIWaypointsContainer>();
        gameUI.lm = this;

        // Each axis is registered only when missing, so reloading the scene does not register it
        // twice.
        if (!CrossPlatformInputManager.AxisExists("Horizontal"))
            CrossPlatformInputManager.RegisterVirtualAxis(
                new CrossPlatformInputManager.VirtualAxis("Horizontal"));

        if (!CrossPlatformInputManager.AxisExists("Vertical"))
            CrossPlatformInputManager.RegisterVirtualAxis(
                new CrossPlatformInputManager.VirtualAxis("Vertical"));

        // For tire smoke and skidmarks, If any other asset needed to be parented with wheelslip.
        smm.transform.parent = null;
        smm.transform.position = Vector3.zero;

        // All session setup is skipped when GameManager is missing or this is the first launch,
        // which leaves settings unset.
        if (GameManager.Access != null && !GameManager.Access.FirstLaunch)
        {
            GameManager.Access.CheckAdsAndHash();
            GameManager.Access.CheckVideoAds();
            settings = GameManager.Access.GetSessionSettings();
            


            // TimeOfDay 0 is the brightest sky and 2 the darkest; 1 and 2 also dim the light
            // tagged Light. Any other value leaves the skybox as it was.
            switch (settings.TimeOfDay)
            {
                case 0:
                    RenderSettings.skybox.SetFloat("_AtmosphereThickness", 1f);
                    RenderSettings.skybox.SetFloat("_Exposure", 1.3f);
                    break;
                case 1:
                    RenderSettings.skybox.SetFloat("_AtmosphereThickness", 1f);
                    RenderSettings.skybox.SetFloat("_Exposure", 0.5f);
                    GameObject.FindGameObjectWithTag("Light").GetComponent<Light>().intensity = 0.4f;
                    break;
                case 2:
                    RenderSettings.skybox.SetFloat("_AtmosphereThickness", 0.65f);
                    RenderSettings.skybox.SetFloat("_Exposure", 0.3f);
                    GameObject.FindGameObjectWithTag("Light").GetComponent<Light>().intensity = 0.2f;
                    break;
            }

            GameSettings = RCC_Settings.Instance;

            AudioManager.Access.PlayRaceTrack();

            gameUI.SetupResultIcon(settings.GameMode);

            var controlType = GameSettings.GameSettings.ControlType;
            // Resets time scale and clock before mode setup; Gymkhana and Drift then overwrite
            // time.
            Time.timeScale = 1;
            time = 0f;

            // Layer collision settings are global in Unity, so collisions on layers 8 and 11 are
            // enabled again here and only Time mode turns them off.
            Physics.IgnoreLayerCollision(8, 8, false);
            Physics.IgnoreLayerCollision(8, 11, false);

            // The random start slot lies in 0 to max-1. An opponent takes the mirrored slot
            // max-1-pos, which swaps 0 and 1 in two-slot modes.
            var maximumSpawnPoints = settings.GameMode == GameSessionSettings.GameModes.Circle ? 4 : 2;
            var positionId = UnityEngine.Random.Range(0, maximumSpawnPoints);

            playerId = 0;
            switch (settings.GameMode)
            {
                case GameSessionSettings.GameModes.Time:
                    Physics.IgnoreLayerCollision(8, 8, true);
                    Physics.IgnoreLayerCollision(8, 11, true);

                    if (settings.TrainingMode == GameSessionSettings.TrainingModes.withShadow)
                    {

                        // The ghost takes its recorded slot, and the player is placed in the
                        // opposite one.
                        positionId = LoadGhost();
                        positionId = maximumSpawnPoints - 1 - positionId;
                    }
                    else if (settings.TrainingMode == GameSessionSettings.TrainingModes.withGhostBot)
                    {

                        LoadCar(settings.carSettings.CarName, positionId).MakeCarBot(settings.carSettings, 2, true);

                        positionId = maximumSpawnPoints - 1 - positionId;
                    }

                    LoadCar(settings.carSettings.CarName, positionId).MakeCarPlayer(settings.carSettings, 1);
                    // The player car is loaded last in Time mode, after any ghost or bot.
                    playerId = Racers.Count - 1;
                    break;
                case GameSessionSettings.GameModes.Duel:
                    LoadCar(settings.carSettings.CarName, positionId).MakeCarPlayer(settings.carSettings, settings.Difficult);
                    // Bot strength is the player rating plus difficulty.
                    var botStrength = GameManager.Access.Player.GetRating() + settings.Difficult;
                    CarSettings newCarSettings = GameManager.Access.MakeBot(settings.carSettings, botStrength);

                    positionId = maximumSpawnPoints - 1 - positionId;
                    LoadCar(newCarSettings.CarName, positionId).MakeCarBot(newCarSettings, settings.Difficult, false);
                    break;
                case GameSessionSettings.GameModes.Drag:
                    // A controlType of -1 hides the on-screen controller below.
                    controlType = -1;
                    // In Drag the player always starts in slot 0 and the bot in slot 1.
                    positionId = 0;
                    LoadCar(settings.carSettings.CarName, positionId).MakeCarDrag(settings.carSettings, true,
                        gameUI.rpmPanel);


                    // Bot strength is the rating divided by 10, clamped to -0.05 to 0.5. A rating
                    // of 3 gives 0.3, 8 gives 0.5, and -2 gives -0.05.
                    newCarSettings = GameManager.Access.MakeBot(settings.carSettings, Mathf.Clamp(GameManager.Access.Player.GetRating() / 10f, -0.05f, 0.5f));
                    positionId = maximumSpawnPoints - 1 - positionId;
                    LoadCar(newCarSettings.CarName, positionId).MakeCarDrag(newCarSettings, false, null);

                    print("Enemy: " + newCarSettings.accelerationRating + " Player: " + settings.carSettings.accelerationRating);
                    gameUI.rpmPanel.transform.parent.gameObject.SetActive(true);
                    break;
                case GameSessionSettings.GameModes.Bet:
                    controlType = -1;

                    // The random offset is rounded to steps of 0.1, from -0.5 to 0.5.
                    newCarSettings = GameManager.Access.MakeBot(settings.carSettings,
                        Mathf.Round(Random.Range(-5f, 5f)) / 10f);
                    // Both cars are bots in Bet mode; the car built from the player's settings is
                    // loaded second, at index 1.
                    LoadCar(newCarSettings.CarName, positionId).MakeCarBot(newCarSettings, 2, false);

                    positionId = maximumSpawnPoints - 1 - positionId;
                    LoadCar(settings.carSettings.CarName, positionId).MakeCarBot(settings.carSettings, 2, false);

                    ShowBetUI();

                    // With two racers this sets 0, and ChangeCamTo(1) then moves the camera to
                    // index 1.
                    camFollowID = Racers.Count - 2;
                    ChangeCamTo(1);
                    break;
                case GameSessionSettings.GameModes.Gymkhana:
                    // Starting points are 2.5 times the target, e.g. a target of 400 gives 1000
                    // points.
                    time = settings.targetResult * 2.5f;
                    LoadCar(settings.carSettings.CarName, 0).MakeCarPlayer(settings.carSettings, settings.Difficult);
                    break;
                case GameSessionSettings.GameModes.Drift:
                    time = 60;
                    LoadCar(settings.carSettings.CarName, 0).MakeCarPlayer(settings.carSettings, settings.Difficult);
                    break;
                case GameSessionSettings.GameModes.Circle:
                    var spawnPointsParent = GameObject.FindGameObjectWithTag("CircleRaceSpawnPoints");
                    spawnPoints = new[]
                    {
                        spawnPointsParent.transform.GetChild(0),
                        spawnPointsParent.transform.GetChild(1),
                        spawnPointsParent.transform.GetChild(2),
                        spawnPointsParent.transform.GetChild(3)
                    };


                    LoadCar(settings.carSettings.CarName, positionId).MakeCarPlayer(settings.carSettings, settings.Difficult);

                    // Bots fill the next slots and wrap after 3, e.g. a player in slot 2 gives
                    // bots slots 3, 0 and 1.
                    for (int i = 0; i < 3; i++)
                    {
                        positionId++;

                        if (positionId > 3)
                            positionId = 0;

                        newCarSettings = GameManager.Access.MakeBot(settings.carSettings, GameManager.Access.Player.GetRating() + settings.Difficult);

                        LoadCar(newCarSettings.CarName, positionId).MakeCarBot(newCarSettings, settings.Difficult, false);
                    }

                    break;
                case GameSessionSettings.GameModes.Chase:
                    LoadCar(settings.carSettings.CarName, positionId).MakeCarPlayer(settings.carSettings, settings.Difficult);
                    // The first waypoint container targets the player, and the police spawner
                    // receives the same container.
                    Waypoints[0].target = Racers[playerId].transform;
                    pc.StartSpawning(4, 10, Racers[playerId].transform, Waypoints[0], settings.Difficult, this);
                    gameUI.ShowHealth();
                    break;
            }


            // Only a positive controlType applies the on-screen controls; 0 or -1 hides the
            // controller.
            if (controlType > 0)
            {
                gameUI.ApplyControls();
            }
            else
                gameUI.controller.gameObject.SetActive(false);

            // Bet mode skips the fade and follow, because ChangeCamTo has already set the camera
            // and the bet UI is showing.
            if (settings.GameMode != GameSessionSettings.GameModes.Bet)
            {
                Invoke(nameof(FadeOut), 0.5f);
                cam.StartFollow(Racers[playerId].gameObject, false);
            }

            cam.ChangeView((CamFollow.CameraType) GameSettings.GameSettings.CamType, false);
            // Gives the player's racer the saved best result for this session.
            Racers[playerId].bestTime = settings.BestResult;



            gameUI.settings.Init();
            gameUI.settings.CheckEffects();
        }
    }

    /// <summary>
    /// Steps the followed car by pos and wraps once: with two racers, 1 plus 1 gives 0 and 0 minus
    /// 1 gives 1. It then refreshes the bet panel sliders for that car.
    /// </summary>
    public void ChangeCamTo(int pos)
    {
        camFollowID += pos;
        if (camFollowID > Racers.Count - 1)
        {
            camFollowID = 0;
        }

        if (camFollowID < 0)
        {
            camFollowID = Racers.Count - 1;
        }

        cam.StartFollow(Racers[camFollowID].gameObject, true);

        gameUI.BetUI.GetComponentInChildren<CarInfo>().UpdateSliders(Racers[camFollowID].carSettings);
    }

    /// <summary>
    /// Takes the stake only when BuyItem succeeds, otherwise the stake is 0. Either way, the
    /// currently followed car is tagged BetPlayer.
    /// </summary>
    public void SetBetMoneyCount(int count)
    {

        if (GameManager.Access.Player.BuyItem(count))
        {
            PlayerBetSize = count;
        }
        else
        {
            PlayerBetSize = 0;
        }
        Racers[camFollowID].gameObject.tag = "BetPlayer";
    }

    /// <summary>
    /// Shows the bet panel, hides the last child of the game UI, and turns off the fade overlay
    /// with a transparent colour.
    /// </summary>
    private void ShowBetUI()
    {
        gameUI.BetUI.SetActive(true);
        gameUI.transform.GetChild(gameUI.transform.childCount - 1).gameObject.SetActive(false);
        gameUI.Fade.ChangeSetState(false);
        gameUI.Fade.GetComponent<UnityEngine.UI.Image>().color = new Color(0.155f, 0.155f, 0.155f, 0);
        gameUI.Fade.gameObject.SetActive(false);
    }


    public void FadeOut()
    {
        gameUI.Fade.OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Resets FinishCarPosition so the first finisher of this race gets position 0.
    /// </summary>
    public void StartRace()
    {
        foreach (var racer in Racers)
        {
            racer.StartRace();
        }

        FinishCarPosition = -1;
        game = true;
    }


    /// <summary>
    /// Applies only in Gymkhana, and fouls within two seconds of the last accepted one are ignored.
    /// The penalty is subtracted from the points and shown rounded, e.g. 12.4 shows as "-12".
    /// </summary>
    public void GymkhanaFoul(float count)
    {
        if (settings.GameMode == GameSessionSettings.GameModes.Gymkhana)
        {
            if (Time.time - LastFoul > 2)
            {
                LastFoul = Time.time;
                time -= count;
                gameUI.NewFoul("-" + Mathf.Round(count));
            }
        }
    }

    void Update()
    {
        if (game)
        {
            if (settings.GameMode == GameSessionSettings.GameModes.Gymkhana)
            {
                // Gymkhana points drain by 10 per second and are shown rounded to whole points, as
                // they are scored.
                time -= Time.deltaTime * 10;
                if (Time.time - lastTimeUpdate > 0.05f && !PlayerFinished)
                    gameUI.GameResultText.text = Mathf.Round(time).ToString();
                // The race ends once fewer than 1 point remains; FinishProcess clears game, so
                // this fires once.
                if (time < 1)
                {
                    FinishRace();
                }
            }
            else if (settings.GameMode == GameSessionSettings.GameModes.Drift)
            {
                // Drift counts down in real seconds, and the race ends below 1 second.
                time -= Time.deltaTime;
                if (Time.time - lastTimeUpdate > 0.05f && !PlayerFinished)
                    gameUI.GameResultText.text = formatToView(time);
                if (time < 1)
                {
                    FinishRace();
                }
            }
            else
            {
                // All other modes count elapsed time up, shown to hundredths.
                time += Time.deltaTime;
                if (Time.time - lastTimeUpdate > 0.05f && !PlayerFinished)
                {
                    gameUI.GameResultText.text = formatToView(time);
                    lastTimeUpdate = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// Spawns the ghost from GameManager's saved data at its recorded slot and adds it to Racers
    /// before the player. It returns that slot so Start can place the player opposite.
    /// </summary>
    private int LoadGhost()
    {
        CarGameManager.Ghost ghost = GameManager.Access.GetGhost();

        var carObject = (GameObject) Instantiate(AwalibleCars[GetCarId(ghost.Vehicle)].gameObject,
            spawnPoints[ghost.CarPosition].position, Quaternion.identity);
        var racer = carObject.GetComponent<CarGameManager>();
        racer.lm = this;
        racer.MakeCarGhost(ghost);

        Racers.Add(racer);
        return ghost.CarPosition;
    }
}
