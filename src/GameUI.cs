using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The race screen: controls, result text, instructor hints, fouls and the finish screen.
/// </summary>
public class GameUI : MonoBehaviour
{
    /// <summary>
    /// One row of the finish screen.
    /// </summary>
    public class ResultInfoPanel
    {
        public enum ResultIconType
        {
            Time, GymkhanaPoints, DriftPoints
        }

        public string name;
        public string result;
        public bool isWinner;
        public bool isPlayer;
        public ResultIconType iconType;

        public ResultInfoPanel(string name, string result, bool isWinner, bool isPlayer, ResultIconType iconType)
        {
            this.name = name;
            this.result = result;
            this.isWinner = isWinner;
            this.isPlayer = isPlayer;
            this.iconType = iconType;
        }
    }

    [HideInInspector] public LevelManager lm;
    public Settings settings;
    public RectTransform controller;
    public RpmPanel rpmPanel;
    public GameObject BetUI;
    public EasyTween Fade;
    public EasyTween SlomoFade;
    public Text GameResultText;
    [HideInInspector] public List<GifZone> replayZones = new List<GifZone>();

    /// <summary>
    /// The controller's halves: steering buttons and pedals, each with its AxisUpdate; the tilt
    /// steering; the gas pedal, hidden with auto gas.
    /// </summary>
    public RectTransform SteerButtons;
    public RectTransform Pedals;
    public AccelerometerInput Tilt;
    public GameObject GasButton;

    /// <summary>
    /// Indexed by ResultInfoPanel.ResultIconType.
    /// </summary>
    public Sprite[] ResultIcons;
    public Image ResultIcon;
    public GameObject StartPanel;
    public Image HealthBar;

    /// <summary>
    /// Instructor panel: the sign by Instructor.RoadType, turned by the angle and mirrored to the
    /// side, and the distance to it.
    /// </summary>
    public RectTransform WarningPanel;
    public Image WarningSign;
    public Sprite[] WarningSprites;
    public Text WarningDistance;
    public Text FoulText;

    /// <summary>
    /// Finish screen. Each row holds Name and Result texts, the result icon and the winner mark,
    /// in that child order.
    /// </summary>
    public EasyTween FinishPanel;
    public Text FinishTitle;
    public Transform[] Rows;
    public Text MoneyText;
    public Text XPText;
    public Text DriftBonusText;
    public GameObject BoostBadge;
    /// <summary>
    /// The offer to keep the run as the track's ghost, and the replay buttons.
    /// </summary>
    public GameObject GhostButton;
    public GameObject ReplayButtons;
    public Color PlayerRowColor = Color.yellow;

    private CarGameManager player;
    private int replayZone;

    /// <summary>
    /// Control type 0 shows no on-screen controls, 1 the steering buttons, 2 tilt steering; inverse
    /// puts the pedals on the left.
    /// </summary>
    public void ApplyControls()
    {
        RCC_Settings.Options options = RCC_Settings.Instance.GameSettings;
        controller.gameObject.SetActive(options.ControlType > 0);
        SteerButtons.gameObject.SetActive(options.ControlType == 1);
        Tilt.enabled = options.ControlType == 2;
        GasButton.SetActive(!options.AutoGas);
        float steerSide = options.InverseControl ? 0.5f : 0f;
        SteerButtons.anchorMin = new Vector2(steerSide, 0f);
        SteerButtons.anchorMax = new Vector2(steerSide + 0.5f, 1f);
        Pedals.anchorMin = new Vector2(0.5f - steerSide, 0f);
        Pedals.anchorMax = new Vector2(1f - steerSide, 1f);
        foreach (AxisUpdate axis in controller.GetComponentsInChildren<AxisUpdate>())
        {
            axis.Setup();
        }
    }

    public void SetupResultIcon(GameSessionSettings.GameModes mode)
    {
        ResultInfoPanel.ResultIconType icon = mode == GameSessionSettings.GameModes.Gymkhana ? ResultInfoPanel.ResultIconType.GymkhanaPoints
            : mode == GameSessionSettings.GameModes.Drift ? ResultInfoPanel.ResultIconType.DriftPoints : ResultInfoPanel.ResultIconType.Time;
        ResultIcon.sprite = ResultIcons[(int)icon];
    }

    /// <summary>
    /// Shows the health bar of the player's car, spawned before.
    /// </summary>
    public void ShowHealth()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<CarGameManager>();
        HealthBar.gameObject.SetActive(true);
    }

    private void Update()
    {
        if (player != null)
        {
            HealthBar.fillAmount = player.health;
        }
    }

    public void SetNewWarning(Instructor.RoadType warning, float angle, int side, int distance)
    {
        WarningSign.sprite = WarningSprites[(int)warning];
        WarningSign.transform.localEulerAngles = new Vector3(0f, 0f, angle * side);
        WarningSign.transform.localScale = new Vector3(side, 1f, 1f);
        WarningDistance.text = distance + " m";
        // The panel's InstructorPanel slides it from here to its place.
        WarningPanel.anchoredPosition = new Vector2(0f, 300f);
        WarningPanel.gameObject.SetActive(true);
        CancelInvoke("HideWarning");
        Invoke("HideWarning", 3f);
    }

    private void HideWarning()
    {
        WarningPanel.gameObject.SetActive(false);
    }

    public void NewFoul(string text)
    {
        FoulText.text = text;
        FoulText.gameObject.SetActive(true);
        CancelInvoke("HideFoul");
        Invoke("HideFoul", 1f);
    }

    private void HideFoul()
    {
        FoulText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the rows and prizes and pays the player: the money with the drift bonus, and the XP
    /// (the profile applies the boost). The run is offered as ghost when its flag and the mode
    /// (isGhost) say so; the replay is shown when asked and a zone was recorded.
    /// </summary>
    public void ShowFinishUI(ResultInfoPanel[] panels, bool boostActive, int money, int xp, int driftBonus, bool isWinner,
        bool offerGhost, bool showReplay, bool isGhost)
    {
        controller.gameObject.SetActive(false);
        FinishTitle.text = LanguageManager.Instance.GetTextValue(isWinner ? "YouWin" : "YouLose");
        for (int i = 0; i < Rows.Length; i++)
        {
            Rows[i].gameObject.SetActive(i < panels.Length);
            if (i < panels.Length)
            {
                Text rowName = Rows[i].GetChild(0).GetComponent<Text>();
                rowName.text = panels[i].name;
                rowName.color = panels[i].isPlayer ? PlayerRowColor : Color.white;
                Rows[i].GetChild(1).GetComponent<Text>().text = panels[i].result;
                Rows[i].GetChild(2).GetComponent<Image>().sprite = ResultIcons[(int)panels[i].iconType];
                Rows[i].GetChild(3).gameObject.SetActive(panels[i].isWinner);
            }
        }
        MoneyText.text = "+" + money;
        XPText.text = "+" + xp;
        DriftBonusText.text = "+" + driftBonus;
        DriftBonusText.gameObject.SetActive(driftBonus > 0);
        BoostBadge.SetActive(boostActive);
        GhostButton.SetActive(offerGhost && isGhost);
        ReplayButtons.SetActive(showReplay && replayZones.Count > 0);
        GameManager.Access.Player.AddMoney(money + driftBonus);
        GameManager.Access.Player.PlusExperience(xp);
        FinishPanel.OpenCloseObjectAnimation();
    }

    /// <summary>
    /// The offer taken: the player's recorded run becomes the track's ghost.
    /// </summary>
    public void SaveGhost()
    {
        CarGameManager run = GameObject.FindGameObjectWithTag("Player").GetComponent<CarGameManager>();
        GameManager.Access.SaveGhost(lm.getSessionSettings().currentLevel.ToString(), run.ghost);
        GhostButton.SetActive(false);
    }

    /// <summary>
    /// The replay buttons: the next (1) or previous (-1) camera of the recorded zone replays its
    /// racers in a loop and puts its obstacles at their start; past its last or first camera the
    /// next or previous zone plays.
    /// </summary>
    public void ChangeReplayCam(int step)
    {
        GifZone zone = replayZones[replayZone];
        if (!(step > 0 ? zone.NextCam() : zone.PrevCam()))
        {
            zone.Stop();
            replayZone = (replayZone + replayZones.Count + step) % replayZones.Count;
            zone = replayZones[replayZone];
            if (step > 0)
            {
                zone.NextCam(true);
            }
            else
            {
                zone.PrevCam(true);
            }
        }
        zone.LoopReplay();
        zone.AllObstaclesOnStart();
    }

    /// <summary>
    /// The racers go back where they were and the race camera shows again.
    /// </summary>
    public void StopReplay()
    {
        replayZones[replayZone].Stop();
        foreach (GifZone.ReplayCamera c in replayZones[replayZone].cams)
        {
            c.cam.enabled = false;
        }
    }

    /// <summary>
    /// A racer finishing after the race ended: its time in the row of its finishing place.
    /// </summary>
    public void UpdateOpponentTime(float time, int position)
    {
        if (position < Rows.Length)
        {
            Rows[position].GetChild(1).GetComponent<Text>().text = time.ToString();
        }
    }

    public void CheckEffectsIsWorking(float timeToStart = 0)
    {
        StartCoroutine(Checking(timeToStart));
    }

    /// <summary>
    /// As the garage checks: a screenshot with more than 256 pure black pixels turns the effects
    /// off.
    /// </summary>
    private IEnumerator Checking(float time)
    {
        yield return new WaitForSecondsRealtime(time);
        yield return new WaitForEndOfFrame();
        Texture2D shot = new Texture2D(Screen.width, Screen.height);
        shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        int black = 0;
        for (int x = 0; x < shot.width && black <= 256; x++)
        {
            for (int y = 0; y < shot.height && black <= 256; y++)
            {
                Color c = shot.GetPixel(x, y);
                if (Mathf.Approximately(c.r, 0f) && Mathf.Approximately(c.g, 0f) && Mathf.Approximately(c.b, 0f))
                {
                    black++;
                }
            }
        }
        Destroy(shot);
        if (black > 256)
        {
            settings.DisableEffectTogglers();
        }
    }

    /// <summary>
    /// The start button, shown after the fade, or the bet screen's: the race begins.
    /// </summary>
    public void StartRace()
    {
        StartPanel.SetActive(false);
        BetUI.SetActive(false);
        lm.StartRace();
    }

    /// <summary>
    /// Back to the garage, through the fullscreen ad the race cached when the player has ads on.
    /// </summary>
    public void BackToGarage()
    {
        Time.timeScale = 1f;
        if (GameManager.Access.Player.DoUseAds())
        {
            GameManager.Access.ShowFullscreenAd();
        }
        SceneManager.LoadScene("Garage");
    }
}
