using System.Collections.Generic;
using UnityEngine;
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

    public void ApplyControls()
    {
    }

    public void SetupResultIcon(GameSessionSettings.GameModes mode)
    {
    }

    public void ShowHealth()
    {
    }

    public void SetNewWarning(Instructor.RoadType warning, float angle, int side, int distance)
    {
    }

    public void NewFoul(string text)
    {
    }

    public void ShowFinishUI(ResultInfoPanel[] panels, bool boostActive, int money, int xp, int driftBonus, bool isWinner,
        bool offerGhost, bool showReplay, bool isGhost)
    {
    }

    public void UpdateOpponentTime(float time, int position)
    {
    }

    public void CheckEffectsIsWorking(float timeToStart = 0)
    {
    }
}
