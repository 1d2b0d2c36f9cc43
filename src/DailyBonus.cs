/*
 * Runs a streak of up to five reward days from a saved unlock time and day index. Init loads both
 * and calls Check, which puts the UI into a waiting or claimable state and, while waiting, starts
 * ShowTimer. That coroutine ticks the remaining time once a second and calls Check again when it
 * runs out. GetReward moves the unlock 24 hours ahead, pays by the claimed day and saves the next
 * day. Show and Hide set the open-window flag that gates the timer text and the open-button
 * animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using CodeStage.AntiCheat.ObscuredTypes;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonus : MonoBehaviour {
    /// <summary>
    /// Time left until Timer, refreshed by Check and each ShowTimer tick; zero or below means
    /// claimable, and RemindMe uses it as the notification delay.
    /// </summary>
    private TimeSpan nextBonus;
    public Button[] DaysButtons = new Button[5];
    public GameObject OpenButton;
    public GameObject FortuneWheel;
    public GameObject FreePresents;
    public Color DaysThatWasGiven;
    public Color Original;
    private DateTime Timer;
    public bool isBonusAwalible;
    public Text TimerTxt;
    public GameObject NextBonusT;
    public GameObject GetYourBonusT;
    public GameObject RemindMeButton;

    /// <summary>
    /// Streak index from 0 to 4; it picks both the button in DaysButtons and the reward amount.
    /// </summary>
    public int day;
    /// <summary>
    /// True while the window is open; it gates the timer text and stops Check from playing the
    /// open-button animation.
    /// </summary>
    private bool isShowen;
    /// <summary>
    /// True while a ShowTimer coroutine runs, so Check and UpdateInfo never start a second one.
    /// </summary>
    private bool TimerWasSet;

    public void RemindMe() {
        SocialManager.Access.LogEvent("'Remind Me' daily bonus pressed", -1, null);
        // Delay is the remaining time from the last Check or timer tick, so the notice fires when
        // the bonus unlocks.
        NotificationParams p = new NotificationParams {
            Id = 0,
            Delay = nextBonus,
            Title = LanguageManager.Instance.GetTextValue("BonusNotifTitle"),
            Message = LanguageManager.Instance.GetTextValue("BonusNotifMessage"),
            Ticker = LanguageManager.Instance.GetTextValue("BonusNotifTitle"),
            Sound = true,
            Vibrate = false,
            Light = false,
            SmallIcon = NotificationIcon.Bell,
            SmallIconColor = new Color(0, 0, 0),
            LargeIcon = "app_icon",
        };
        NotificationManager.SendCustom(p);
        RemindMeButton.SetActive(false);
    }

    public void GetReward(int d) {
        int reward = 0;

        DaysButtons[day].GetComponentInChildren<TweenAction>().StopLoop();
        DaysButtons[day].interactable = false;

        // Check then runs with the old day, so buttons up to the claimed one get the given color
        // and the countdown starts.
        Timer = UnbiasedTime.Instance.Now().AddHours(24);
        WriteTimestamp("time", Timer);
        Check();
        SocialManager.Access.LogEvent("Daily reward", 0, new Dictionary<string, object> {{"Day", day.ToString()}});
        // Kept before the increment so the payout matches the day just claimed; claiming day 2
        // pays 500 and saves 3.
        int claimed = day;
        // The streak caps at index 4, so every claim from the fifth on pays 1000.
        day++;
        if (day > 4) {
            day = 4;
        }
        // The next day is stored, so a restart goes on with the streak.
        ObscuredPrefs.SetInt("DayRewards", day);
        
        // The claimed day pays its own amount.
        switch (claimed) {
            case 0:
                reward = 200;
                break;
            case 1:
                reward = 350;
                break;
            case 2:
                reward = 500;
                break;
            case 3:
                reward = 750;
                break;
            case 4:
                reward = 1000;
                break;
        }

        GameManager.Access.Player.AddMoney((ObscuredInt)reward);
    }

    public void Init() {
        day = ObscuredPrefs.GetInt("DayRewards", 0);
        // With no stored time the default is now, so nextBonus is not above zero and a first
        // launch can claim day 0 at once.
        Timer = ReadTimestamp("time", UnbiasedTime.Instance.Now());
        Check();
    }

    private void Check() {
        nextBonus = Timer - UnbiasedTime.Instance.Now();
        // More than 10000 seconds overdue breaks the streak: with Timer 24 hours after a claim, 25
        // hours later gives -3600 and keeps the day, while 27 hours later gives -10800 and resets
        // it.
        if (nextBonus.TotalSeconds < -10000) {
            day = 0;
            Timer = UnbiasedTime.Instance.Now();
        }
        for (int i = 0; i < DaysButtons.Length; i++) {
            
            // Buttons up to the current day get the given color; later ones get the original color
            // and are locked.
            if (i <= day) {
                ColorBlock cb = DaysButtons[i].colors;
                cb.disabledColor = DaysThatWasGiven;
                DaysButtons[i].colors = cb;
            }
            else {
                ColorBlock cb = DaysButtons[i].colors;
                cb.disabledColor = Original;
                DaysButtons[i].colors = cb;
                DaysButtons[i].interactable = false;
            }
        }

        if (nextBonus.TotalSeconds > 0) {
            isBonusAwalible = false;
            RemindMeButton.SetActive(true);
            NextBonusT.SetActive(true);
            GetYourBonusT.SetActive(false);
            OpenButton.SetActive(false);
            // One timer loop at a time: a loop already running re-checks the same timer.
            if (!TimerWasSet)
                StartCoroutine(ShowTimer());
            FreePresents.SetActive(true);
            FortuneWheel.SetActive(true);
        }
        else {
            FreePresents.SetActive(false);
            FortuneWheel.SetActive(false);
            DaysButtons[day].interactable = true;
            isBonusAwalible = true;
            TimerTxt.text = string.Empty;
            OpenButton.SetActive(true);
            if (!isShowen) {
                OpenButton.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            }
            NextBonusT.SetActive(false);
            GetYourBonusT.SetActive(true);
            RemindMeButton.SetActive(false);
        }

        UpdateInfo();
    }

    private void UpdateInfo() {
        if (isBonusAwalible) {
            SocialManager.Access.LogEvent("Daily Bonus is awalible", -1, null);
            if (DaysButtons[day].gameObject.activeInHierarchy) {
                DaysButtons[day].GetComponentInChildren<TweenAction>().StartLoop(5);
            }
        }
        else {
            if (!TimerWasSet) {
                StartCoroutine(ShowTimer());
            }
        }
    }

    public void Show() {
        isShowen = true;
        SocialManager.Access.LogEvent("Daily Bonus window opened", -1, null);
        Check();
    }

    public void ToggleNotification() {
        if (isBonusAwalible) {
            OpenButton.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
    }

    public void Hide() {
        isShowen = false;
        if (isBonusAwalible) {
            OpenButton.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
        DaysButtons[day].GetComponentInChildren<TweenAction>().StopLoop();
    }

    IEnumerator ShowTimer() {
        TimerWasSet = true;
        WaitForSeconds second = new WaitForSeconds(1);
        while (nextBonus.TotalSeconds > 0) {
            if (isShowen) {
                // Hours is only the hour component, so 5 h 3 min 9 s shows as 5:03:09.
                TimerTxt.text = string.Format("{0}:{1:D2}:{2:D2}", nextBonus.Hours, nextBonus.Minutes, nextBonus.Seconds);
            }
            nextBonus = Timer - UnbiasedTime.Instance.Now();
            yield return second;
            
        }
        // The flag is cleared first so later waits can start a new loop; this Check finds the time
        // run out and shows the claim state.
        TimerWasSet = false;
        Check();
    }

    private void Start() {
        Init();
    }

    DateTime ReadTimestamp(string key, DateTime def) {
        // The value is a DateTime.ToBinary long saved as a string; the default "0" means nothing
        // was saved and returns def.
        long lastTimestamp = Convert.ToInt64(ObscuredPrefs.GetString(key, "0"));
        if(lastTimestamp == 0)
            return def;
        return DateTime.FromBinary(lastTimestamp);
    }
    void WriteTimestamp(string key, DateTime time) {
            ObscuredPrefs.SetString(key, time.ToBinary().ToString());
        
    }
}
