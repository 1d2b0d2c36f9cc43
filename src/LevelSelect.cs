/*
 * Drives the pre-race menu as a chain of steps kept in currentState. ShowGameModes caches the
 * shared GameSessionSettings and opens the mode panel. SelectGameMode records the mode and shows
 * only the levels flagged for it. SelectLevel fills the session with the level's save key, best
 * result, prizes and target and sets up the option widgets. Play buys a locked level if needed,
 * logs the choice and starts the fade, after which LoadLevel opens the scene; BackAction walks
 * back one step, and every method that touches SessionSettings needs ShowGameModes to have run
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class LevelSelect : MonoBehaviour
{
    /// <summary>
    /// Member names are also scene names and keys: LoadLevel loads the scene called
    /// LevelName.ToString(), and the same string names the loaded ghost and, with the mode, the
    /// saved best result. Unity stores serialized enums as integers, so inserting a member before
    /// others shifts which level existing assets point at; add new members at the end.
    /// </summary>
    [System.Serializable]
    public enum Levels
    {
        Desert_1, Desert_2, Desert_3,
        Offroad,
        Drag_1,Drag_2,
        Gymkhana, Gymkhana_2,
        Offroad_snow,
        Drift_1, Drift_2, Drift_3,
        Drag_Offroad,
        Gymkhana1,
        Gymkhana2,
        Drift_4,
        Gymkhana3,
        Desert_4,
        Gymkhana4,
        Circle1,
        City1
    }

    public RectTransform LevelsContent;
    public RectTransform LevelPosition;

    /// <summary>
    /// Current menu step, set by the navigation methods and read only by BackAction to decide which
    /// step to close.
    /// </summary>
    [HideInInspector]
    public State currentState;
    public enum State
    {
        Garage, GameMode, Level, Custom
    }

    /// <summary>
    /// Two toggles reused per mode: in Time mode Option1 chooses the ghost bot and Option2 the own
    /// shadow, kept mutually exclusive; most other modes hide them.
    /// </summary>
    public Toggle Option1, Option2;

    public Text XPPrize;
    public Text MoneyPrize;
    public Text TargetText;
    public EasyTween tween;
    public EasyTween LowMoney;
    public EasyTween globalFade;
    public Level[] levels;
    public GameObject DifficultSlider;
    public Text PriceToPlayText;
    public UnityEvent BackFromGameMode, BackFromLevelsSelect, BackFromLevelSettings;
    /// <summary>
    /// Index into levels of the entry opened by SelectLevel; Play, LoadLevel, useMyShadow and
    /// BackAction read it, so they assume SelectLevel has run.
    /// </summary>
    private int currentLevel;
    /// <summary>
    /// Shared session object, fetched in ShowGameModes and written by the later steps; it stays
    /// null until ShowGameModes runs.
    /// </summary>
    GameSessionSettings SessionSettings;

    void Awake()
    {
        // Each level's tween sits on the level's own object.
        foreach (Level level in levels)
        {
            level.ls = this;
            level.tween = level.GetComponent<EasyTween>();
        }
    }

    public void SetTimeOfDay(int i)
    {
        GameManager.Access.GetSessionSettings().TimeOfDay = i;
    }

    /// <summary>
    /// Stores the difficulty (slider value truncated to int) and redisplays prizes scaled by 1 for
    /// 0, 1.15 for 1 and 1.25 for 2, other values keeping 1. Only the labels change; the
    /// SessionSettings prizes keep their base values.
    /// </summary>
    public void SetDifficult(float i = 0)
    {
        SessionSettings.Difficult = (int)i;
        float mod = 1;
        switch (SessionSettings.Difficult)
        {
            
            case 1:
                mod = 1.15f;
                break;
            case 2:
                mod = 1.25f;
                break;
            case 0:
            default:
                break;
        }
        // A scaled prize that is a multiple of 5 is shown as is, otherwise it is floored to tens.
        // Prize 100 with mod 1.25 gives 125 and shows +125; prize 90 gives 112.5, not a multiple
        // of 5, so floor(11.25)*10 shows +110.
        MoneyPrize.text = "+" + (int)((SessionSettings.MoneyPrize * mod) % 5 == 0 ? SessionSettings.MoneyPrize * mod : Mathf.FloorToInt(SessionSettings.MoneyPrize * mod * 0.1f) * 10);
        XPPrize.text = "+" + (int)((SessionSettings.XPPrize * mod) % 5 == 0 ? SessionSettings.XPPrize * mod : Mathf.FloorToInt(SessionSettings.XPPrize * mod * 0.1f) * 10);
    }
    /// <summary>
    /// Undoes the last navigation step; in Garage it does nothing. Leaving Custom replays the list
    /// tween and the current level's tween instead of raising an event.
    /// </summary>
    public void BackAction()
    {
        switch (currentState)
        {
            case State.GameMode:
                currentState = State.Garage;
                BackFromGameMode.Invoke();
                break;
            case State.Level:
                currentState = State.GameMode;
                BackFromLevelsSelect.Invoke();
                break;
            case State.Custom:
                currentState = State.Level;
                LevelsContent.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                levels[currentLevel].tween.OpenCloseObjectAnimation();
                break;
            default:
                break;
        }
    }
    
    public void ShowGameModes()
    {
        SessionSettings = GameManager.Access.GetSessionSettings();
        currentState = State.GameMode;
        tween.OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Maps the button's mode name to a GameModes value and activates only the levels whose flag
    /// for that mode is set, initialising each shown level with the player's level. A name matching
    /// no case leaves the mode and the list unchanged but still recenters and opens the list.
    /// </summary>
    public void SelectGameMode(string name)
    {
        currentState = State.Level;
        int playerLevel = GameManager.Access.Player.GetLevel();

        switch (name)
        {
            case "Time":
                SessionSettings.GameMode = GameSessionSettings.GameModes.Time;
                // isActive is declared in this first section and reused by the later ones, because
                // all sections of one switch share a scope; moving this declaration breaks them.
                bool isActive;
                for (int i = 0; i < levels.Length; i++)
                {
                    isActive = levels[i].Time;
                    levels[i].gameObject.SetActive(isActive);
                    if (isActive)
                    {
                        levels[i].Init(playerLevel);
                    }
                }
                break;
            case "Duel":
                SessionSettings.GameMode = GameSessionSettings.GameModes.Duel;
                for (int i = 0; i < levels.Length; i++)
                {
                    isActive = levels[i].Duel;
                    levels[i].gameObject.SetActive(isActive);
                    if (isActive)
                    {
                        levels[i].Init(playerLevel);
                    }
                }
                break;
            case "Drift":
                SessionSettings.GameMode = GameSessionSettings.GameModes.Drift;
                for (int i = 0; i < levels.Length; i++)
                {
                    isActive = levels[i].Drift;
                    levels[i].gameObject.SetActive(isActive);
                    if (isActive)
                    {
                        levels[i].Init(playerLevel);
                    }
                }
                break;
            case "Drag":
                SessionSettings.GameMode = GameSessionSettings.GameModes.Drag;
                for (int i = 0; i < levels.Length; i++)
                {
                    isActive = levels[i].Drag;
                    levels[i].gameObject.SetActive(isActive);
                    if (isActive)
                    {
                        levels[i].Init(playerLevel);
                    }
                }
                break;
            case "Gymkhana":
                SessionSettings.GameMode = GameSessionSettings.GameModes.Gymkhana;
                for (int i = 0; i < levels.Length; i++)
                {
                    isActive = levels[i].Gymkhana;
                    levels[i].gameObject.SetActive(isActive);
                    if (isActive)
                    {
                        levels[i].Init(playerLevel);
                    }
                }
                break;
            case "Circle":
                SessionSettings.GameMode = GameSessionSettings.GameModes.Circle;
                for (int i = 0; i < levels.Length; i++)
                {
                    isActive = levels[i].Circle;
                    levels[i].gameObject.SetActive(isActive);
                    if (isActive)
                    {
                        levels[i].Init(playerLevel);
                    }
                }
                break;
            case "Chase":
                SessionSettings.GameMode = GameSessionSettings.GameModes.Chase;
                for (int i = 0; i < levels.Length; i++)
                {
                    isActive = levels[i].Chase;
                    levels[i].gameObject.SetActive(isActive);
                    if (isActive)
                    {
                        levels[i].Init(playerLevel);
                    }
                }
                break;
            case "Bet":
                SessionSettings.GameMode = GameSessionSettings.GameModes.Bet;
                for (int i = 0; i < levels.Length; i++)
                {
                    isActive = levels[i].Bet;
                    levels[i].gameObject.SetActive(isActive);
                    if (isActive)
                    {
                        levels[i].Init(playerLevel);
                    }
                }
                break;           
        }
        // Recentering waits in a coroutine; the first child tween of the mode panel is then
        // played.
        StartCoroutine(UpdateContentPos());
        tween.rectTransform.GetChild(0).GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Waits until the frame ends so sizeDelta is read after the levels activated above, then sets
    /// x to half the width; a width of 2000 gives x 1000.
    /// </summary>
    IEnumerator UpdateContentPos()
    {
        yield return new WaitForEndOfFrame();
        LevelsContent.anchoredPosition = new Vector2(LevelsContent.sizeDelta.x / 2, 0);
    }

    #region Settings
    /// <summary>
    /// All three settings write the single TrainingMode, so the last call wins and turning any
    /// option off returns to Basic regardless of which one was on.
    /// </summary>
    public void useMyShadow(bool use)
    {
        if (use)
        {
            SessionSettings.TrainingMode = GameSessionSettings.TrainingModes.withShadow;
            GameManager.Access.LoadGhost(levels[currentLevel].targets.LevelName.ToString());
        }
        else
        {
            SessionSettings.TrainingMode = GameSessionSettings.TrainingModes.Basic;
        }
    }

    public void useGhostBot(bool use)
    {
        if (use)
        {
            SessionSettings.TrainingMode = GameSessionSettings.TrainingModes.withGhostBot;
        }
        else
        {
            SessionSettings.TrainingMode = GameSessionSettings.TrainingModes.Basic;
        }
    }

    public void usePhysicsBot(bool use)
    {
        if (use)
        {
            SessionSettings.TrainingMode = GameSessionSettings.TrainingModes.withBot;
        }
        else
        {
            SessionSettings.TrainingMode = GameSessionSettings.TrainingModes.Basic;
        }
    }
    #endregion

    /// <summary>
    /// A locked level is bought first: on success it is marked available and Play calls itself,
    /// which now passes the check; if BuyItem fails, the low-money tween opens and nothing else
    /// happens.
    /// </summary>
    public void Play()
    {
        if(!levels[currentLevel].isAwalible)
        {
            if(GameManager.Access.Player.BuyItem(levels[currentLevel].price))
            {
                levels[currentLevel].isAwalible = true;
                Play();
                return;
            }
            else
            {
                LowMoney.OpenCloseObjectAnimation();
                return;
            }
        }
        // Logs the chosen level and mode and starts the global fade; this method loads no scene,
        // LoadLevel does.
        SocialManager.Access.LogEvent("Level selected", 0, new Dictionary<string, object>{
            {"level name", levels[currentLevel].targets.LevelName.ToString() },
            {"level mode", SessionSettings.GameMode.ToString() }
        });

        globalFade.OpenCloseObjectAnimation();
        
    }

    public void LoadLevel()
    {
        // The scene name is the enum member's name, so each Levels member needs a scene of exactly
        // that name in the build.
        SceneManager.LoadScene(levels[currentLevel].targets.LevelName.ToString());
    }

    

    /// <summary>
    /// Устанавливаем параметры уровня
    /// </summary>
    public void SelectLevel(int id)
    {
        // Switches to Custom and fills SessionSettings for levels[id]; id must be a valid index,
        // and GameMode must already be set by SelectGameMode because it picks the save key, prizes
        // and target.
        currentState = State.Custom;
        currentLevel = id;

        SessionSettings.currentLevel = levels[currentLevel].targets.LevelName;
        // The save key joins level and mode, e.g. Desert_1 in Time mode gives Desert_1[Time]; the
        // -1 default marks a pair with no stored best result.
        SessionSettings.saveName = levels[currentLevel].targets.LevelName.ToString() + "[" + SessionSettings.GameMode.ToString() + "]";
        SessionSettings.BestResult = ObscuredPrefs.GetFloat(SessionSettings.saveName, -1f);

        SessionSettings.MoneyPrize = levels[currentLevel].GetMoneyPrize(SessionSettings.GameMode);
        SessionSettings.XPPrize = levels[currentLevel].GetXPPrize(SessionSettings.GameMode);
        SessionSettings.targetResult = levels[currentLevel].GetTargetResult(SessionSettings.GameMode);
        // Difficulty restarts at 0 and the labels show the unscaled prizes until SetDifficult
        // rescales them.
        SessionSettings.Difficult = 0;

        MoneyPrize.text = "+" + SessionSettings.MoneyPrize;
        XPPrize.text = "+" + SessionSettings.XPPrize;

        // The price label shows only for a locked level and its parent Text only for an unlocked
        // one, so only one of the two shows.
        PriceToPlayText.gameObject.SetActive(!levels[currentLevel].isAwalible);
        PriceToPlayText.text = levels[currentLevel].price.ToString();
        PriceToPlayText.transform.parent.GetComponent<Text>().enabled = levels[currentLevel].isAwalible;
        

        switch (SessionSettings.GameMode)
        {
            case GameSessionSettings.GameModes.Time:

                DifficultSlider.SetActive(false);
                TargetText.gameObject.SetActive(true);
                // Shows the target while BestResult is still the -1 default, otherwise the best
                // result, using localized labels.
                TargetText.text = (SessionSettings.BestResult == -1) ? SmartLocalization.LanguageManager.Instance.GetTextValue("TargetResult") + " " + SessionSettings.targetResult : SmartLocalization.LanguageManager.Instance.GetTextValue("BestResult") + " " + SessionSettings.BestResult;

                Option1.gameObject.SetActive(true);
                // The own ghost is offered only on a track that has one kept.
                GameManager.Access.LoadGhost(levels[currentLevel].targets.LevelName.ToString());
                Option2.gameObject.SetActive(GameManager.Access.GetGhost() != null);
                // Clears a leftover on state when the toggle is hidden, so a hidden shadow option
                // cannot stay selected.
                Option2.isOn &= Option2.gameObject.activeSelf;
                Option1.GetComponentInChildren<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("MyClone");

                break;

            case GameSessionSettings.GameModes.Drag:
            case GameSessionSettings.GameModes.Circle:
            case GameSessionSettings.GameModes.Duel:
            case GameSessionSettings.GameModes.Chase:

                DifficultSlider.SetActive(true);
                TargetText.gameObject.SetActive(false);
                
                DifficultSlider.GetComponentInChildren<Slider>().value = 0;

                Option1.gameObject.SetActive(false);
                Option2.gameObject.SetActive(false);
                break;

            // Bet shows fixed +1000 and +50 labels; SessionSettings keeps the level's prizes, and
            // the option toggles are left as they were.
            case GameSessionSettings.GameModes.Bet:

                DifficultSlider.SetActive(false);
                TargetText.gameObject.SetActive(false);
                MoneyPrize.text = "+" + 1000;
                XPPrize.text = "+" + 50;
                break;

            case GameSessionSettings.GameModes.Gymkhana:

                DifficultSlider.SetActive(true);
                DifficultSlider.GetComponentInChildren<Slider>().value = 0;

                TargetText.gameObject.SetActive(true);
                TargetText.text = (SessionSettings.BestResult == -1) ? SmartLocalization.LanguageManager.Instance.GetTextValue("TargetResult") + SessionSettings.targetResult : SmartLocalization.LanguageManager.Instance.GetTextValue("BestResult") + SessionSettings.BestResult;

                Option1.gameObject.SetActive(false);
                Option2.gameObject.SetActive(false);
                break;

            case GameSessionSettings.GameModes.Drift:

                DifficultSlider.SetActive(false);
                TargetText.gameObject.SetActive(true);
                TargetText.text = (SessionSettings.BestResult == -1) ? SmartLocalization.LanguageManager.Instance.GetTextValue("TargetResult") + SessionSettings.targetResult : SmartLocalization.LanguageManager.Instance.GetTextValue("BestResult") + SessionSettings.BestResult;

                Option1.gameObject.SetActive(false);
                Option2.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Acts only in Time mode. Turning Option1 on first switches Option2 off; if Option2's change
    /// event is bound to Option2Action, that call sets Basic and useGhostBot below then overwrites
    /// it, so the order matters.
    /// </summary>
    public void Option1Action(bool isOn)
    {
        switch (SessionSettings.GameMode)
        {
            case GameSessionSettings.GameModes.Time:
                if (isOn && Option2.isOn)
                {
                    Option2.isOn = false;
                }
                useGhostBot(isOn);
                break;
        }
    }

    /// <summary>
    /// Mirror of Option1Action for Time and Gymkhana: the shadow option wins by clearing Option1
    /// before useMyShadow runs.
    /// </summary>
    public void Option2Action(bool isOn)
    {
        switch (SessionSettings.GameMode)
        {
            case GameSessionSettings.GameModes.Time:
            case GameSessionSettings.GameModes.Gymkhana:
                if (isOn && Option1.isOn)
                {
                    Option1.isOn = false;
                }
                useMyShadow(isOn);
                break;
        }
    }
}
