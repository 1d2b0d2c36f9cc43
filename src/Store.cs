/*
 * Runs the in-game store screen: social and referral links that pay a one-time bonus,
 * ad-for-reward offers, in-app purchases of credits and XP boost hours, and a fortune wheel spun
 * after a rewarded video. The wheel flow goes from WatchVideoForWheelFortune to the WaitForVideo
 * coroutine, then the video callback RotateWheel, which picks a prize from the prize tables, then
 * Rotation, which animates the wheel and schedules GetPrize, which grants the prize and shows it.
 * Purchases and ads work the same way: a handler is subscribed to a GameManager or purchase-client
 * event and removes itself when it fires. The chosen prize, spin count and prize history are kept
 * in fields shared across these calls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using CodeStage.AntiCheat.ObscuredTypes;
using SmartLocalization;
using System.Collections.Generic;

public class Store : MonoBehaviour
{
    #region fields
    /// <summary>
    /// Page toggles checked by CheckToggles; the first one is the fallback selection.
    /// </summary>
    [SerializeField]
    public Toggle[] Toggles;

    [SerializeField]
    public Text BoostTimerText;

    [SerializeField]
    public GridLayoutGroup MoneyGrid;

    [SerializeField]
    public Toggle AdsBooster;

    [SerializeField]
    public EasyTween Wheel;

    [SerializeField]
    public EasyTween PrizeNotif;

    [SerializeField]
    public EasyTween LastPrizesList;

    [SerializeField]
    public AnimationCurve[] RotationCurve;

    /// <summary>
    /// Icons for prize notifications and the recent prizes list; the tuning and styling icons are
    /// picked by GetInfoForTuning and GetInfoForStyling.
    /// </summary>
    [SerializeField]
    public Sprite Car, Body, Hood, Roof, Wheels, Spoiler, XPS, MoneyS, Booster, Engine, Mass, WheelsBase, WheelsAngle, Transmission, SuspensionLength, SuspensionStrength, Supercharger, Brakes, Nothing;

    [SerializeField]
    public Button RotateWheelButton, ViewCar;

    [SerializeField]
    public GameObject RateButton, FBButton, TWButton, VKButton, EXMORefButton;

    /// <summary>
    /// Gives access to the level select state machine used by ViewCarForPrize.
    /// </summary>
    [SerializeField]
    public ManagerGarageUI manager;

    [SerializeField]
    public ToggleGroup toggles;
    #endregion

    #region private fields
    /// <summary>
    /// One won prize as shown to the player: fullText goes to the prize notification, shortText and
    /// icon to the recent prizes list.
    /// </summary>
    private class PrizeInfo
    {
        public string fullText;
        public string shortText;
        public Sprite icon;
        public PrizeInfo(string _fullText, string _shortText, Sprite _icon)
        {
            fullText = _fullText;
            shortText = _shortText;
            icon = _icon;
        }
    }
    /// <summary>
    /// Prize kinds on the wheel; RotateWheel maps each one except Money/XP ordering to a fixed stop
    /// angle, so the enum order is not the wheel order.
    /// </summary>
    public enum FortuneWheelPrizes
    {
        Money, XP, TuningIterations, StylingDetail, Auto, Nothing, XPBooster
    }

    /// <summary>
    /// Prize chosen by RotateWheel and read by GetPrize when the spin ends; GetPrize may overwrite
    /// it with Nothing.
    /// </summary>
    private FortuneWheelPrizes Prize;

    /// <summary>
    /// Credits of the pending purchase, kept here because the purchase callback AddMoney only gets
    /// the result; the anti-cheat type keeps the value obscured in memory.
    /// </summary>
    private ObscuredInt money = 0;
    /// <summary>
    /// Boost hours of the pending XP boost purchase, read back in AddXPBoost.
    /// </summary>
    private ObscuredInt hours = 0;
    /// <summary>
    /// Prize history, newest first; GetPrize inserts at index 0 and FillLastPrizesList shows the
    /// first three.
    /// </summary>
    private List<PrizeInfo> lastPrizes = new List<PrizeInfo>();
    /// <summary>
    /// Count of finished video spins for this component's lifetime; it chooses which prize table
    /// RotateWheel reads from.
    /// </summary>
    private ObscuredInt rotations = 0;
    /// <summary>
    /// Index into the current prize table; it advances by one each spin and wraps, so prizes follow
    /// the table order after a random start.
    /// </summary>
    private ObscuredInt PrizePos = 0;
    /// <summary>
    /// Which prize table is in use (0, 1 or 2); GetPrize also scales credits, XP, boost hours and
    /// tuning steps by it.
    /// </summary>
    private ObscuredInt prizelist = 0;

    /// <summary>
    /// Three prize tables with 14, 21 and 8 entries; Auto only appears in the third, which is used
    /// for spins 20 to 24.
    /// </summary>
    private FortuneWheelPrizes[][] prizes = new FortuneWheelPrizes[][]
    {
        new FortuneWheelPrizes[]{ FortuneWheelPrizes.Money, FortuneWheelPrizes.XP, FortuneWheelPrizes.StylingDetail, FortuneWheelPrizes.Money, FortuneWheelPrizes.XP, FortuneWheelPrizes.TuningIterations, FortuneWheelPrizes.Nothing,FortuneWheelPrizes.Money,
        FortuneWheelPrizes.StylingDetail, FortuneWheelPrizes.XPBooster, FortuneWheelPrizes.XP, FortuneWheelPrizes.Money, FortuneWheelPrizes.StylingDetail, FortuneWheelPrizes.TuningIterations},

        new FortuneWheelPrizes[]{ FortuneWheelPrizes.TuningIterations, FortuneWheelPrizes.XP, FortuneWheelPrizes.StylingDetail, FortuneWheelPrizes.Money, FortuneWheelPrizes.TuningIterations, FortuneWheelPrizes.Money, FortuneWheelPrizes.Nothing, FortuneWheelPrizes.XP,
        FortuneWheelPrizes.XP, FortuneWheelPrizes.Money, FortuneWheelPrizes.StylingDetail, FortuneWheelPrizes.XPBooster, FortuneWheelPrizes.Nothing, FortuneWheelPrizes.TuningIterations, FortuneWheelPrizes.Money, FortuneWheelPrizes.Money,
        FortuneWheelPrizes.StylingDetail, FortuneWheelPrizes.XP, FortuneWheelPrizes.Nothing, FortuneWheelPrizes.Money, FortuneWheelPrizes.XP},

        new FortuneWheelPrizes[]{ FortuneWheelPrizes.Money, FortuneWheelPrizes.XP, FortuneWheelPrizes.TuningIterations, FortuneWheelPrizes.XPBooster, FortuneWheelPrizes.StylingDetail, FortuneWheelPrizes.Money, FortuneWheelPrizes.Auto,
        FortuneWheelPrizes.XP}

    };
    #endregion

    #region unibgrt methods

    /// <summary>
    /// Brings the menu back to the garage before opening the car view, calling BackAction once per
    /// screen above the garage: none from Garage, one from GameMode, two from Level, three from
    /// Custom; any other state does nothing.
    /// </summary>
    public void ViewCarForPrize()
    {
        switch (manager.levelSelect.currentState)
        {
            case LevelSelect.State.Garage:
                this.ViewCar.onClick.Invoke();
                break;
            case LevelSelect.State.GameMode:
                manager.levelSelect.BackAction();
                this.ViewCar.onClick.Invoke();
                break;
            case LevelSelect.State.Level:
                manager.levelSelect.BackAction();
                manager.levelSelect.BackAction();
                this.ViewCar.onClick.Invoke();
                break;
            case LevelSelect.State.Custom:
                manager.levelSelect.BackAction();
                manager.levelSelect.BackAction();
                manager.levelSelect.BackAction();
                this.ViewCar.onClick.Invoke();
                break;
        }
    }

    /// <summary>
    /// Pays 500 credits only the first time: the PlayerPrefs key marks the claim, and only its
    /// existence is checked, so an empty value is stored. The link opens every time.
    /// </summary>
    public void OpenGoogleForm()
    {
        if (!PlayerPrefs.HasKey("Poll"))
            GameManager.Access.Player.AddMoney(500);

        PlayerPrefs.SetString("Poll", string.Empty);
        Application.OpenURL("https://goo.gl/forms/FORM_ID");
    }

    /// <summary>
    /// Same one-time 500 credit pattern under its own key; OpenFreePage hides this button once the
    /// key exists.
    /// </summary>
    public void FollowFB()
    {
        if (!PlayerPrefs.HasKey("ffb"))
            GameManager.Access.Player.AddMoney(500);

        PlayerPrefs.SetString("ffb", string.Empty);
        Application.OpenURL("https://www.facebook.com/samplestudio");
    }
    /// <summary>
    /// One-time 500 credit bonus tracked by its own key, which OpenFreePage also checks to hide the
    /// button.
    /// </summary>
    public void FollowTW()
    {
        if (!PlayerPrefs.HasKey("ftw"))
            GameManager.Access.Player.AddMoney(500);

        PlayerPrefs.SetString("ftw", string.Empty);
        Application.OpenURL("https://twitter.com/samplestudio");
    }
    /// <summary>
    /// One-time 500 credit bonus under its own key; unlike the other follow buttons, no visibility
    /// check for this key is done in OpenFreePage.
    /// </summary>
    public void FollowIG()
    {
        if (!PlayerPrefs.HasKey("fig"))
            GameManager.Access.Player.AddMoney(500);


        PlayerPrefs.SetString("fig", string.Empty);
        Application.OpenURL("https://www.instagram.com/samplestudio");
    }
    /// <summary>
    /// One-time 500 credit bonus under its own key; OpenFreePage shows this button only for the
    /// Russian language code and while the key is missing.
    /// </summary>
    public void FollowVK()
    {
        if (!PlayerPrefs.HasKey("fvk"))
            GameManager.Access.Player.AddMoney(500);


        PlayerPrefs.SetString("fvk", string.Empty);
        Application.OpenURL("https://vk.com/samplestudio");
    }

    // Use this for initialization
    void Start()
    {
        // The ads toggle starts in sync with the player's saved ads setting.
        AdsBooster.isOn = GameManager.Access.Player.DoUseAds();

        // Screen ratio picks the money grid cell size; both bounds are strict, so a ratio of
        // exactly 1.5 or 1.6 takes the other branch.
        float aspect = (float)Screen.width / (float)Screen.height;
        if (aspect > 1.5f & aspect < 1.6f)
        { 
            MoneyGrid.cellSize = new Vector2(800, 175);
        }
        else
        {
            MoneyGrid.cellSize = new Vector2(850, 150);
        }
    }

    /// <summary>
    /// Referral link with the same one-time 500 credit reward, keyed separately.
    /// </summary>
    public void EXMORef()
    {
        if (!PlayerPrefs.HasKey("exmo"))
            GameManager.Access.Player.AddMoney(500);

        PlayerPrefs.SetString("exmo", string.Empty);
        Application.OpenURL("https://exmo.me/?ref=REFERRAL_ID");
    }

    public void InviteFriendsFromFB()
    {
    }

    /// <summary>
    /// Keeps at least one page toggle on: if none is selected, the first is switched on.
    /// </summary>
    public void CheckToggles()
    {
        bool anythingIsOn = false;

        foreach (var toggle in Toggles)
            if (toggle.isOn)
            {
                anythingIsOn = true;
                break;
            }

        if (!anythingIsOn)
            Toggles[0].isOn = true;
    }

    /// <summary>
    /// The group may not be left with no toggle on while the store is visible, and the booster
    /// timer follows boost changes only while enabled.
    /// </summary>
    void OnEnable()
    {
        toggles.allowSwitchOff = false;
        GameManager.XPBoostWasChanged += ChangeBoosterTimerState;
    }

    /// <summary>
    /// Unsubscribes first so a hidden store gets no boost events, then allows switch-off before
    /// clearing every toggle so the group can rest with nothing selected until the next OnEnable.
    /// </summary>
    void OnDisable()
    {
        GameManager.XPBoostWasChanged -= ChangeBoosterTimerState;
        toggles.allowSwitchOff = true;
        toggles.SetAllTogglesOff();
    }

    /// <summary>
    /// Saves the player's ads choice and logs it, adding where the change was made only when ads
    /// are turned on.
    /// </summary>
    public void SwithAdsInGame(bool use)
    {
        GameManager.Access.Player.SwitchGameAds(use);
        if (use)
        {
            SocialManager.Access.LogEvent("Ads was enabled", 0, new Dictionary<string, object>() { { "Place", "Store" } });
        }
        else
            SocialManager.Access.LogEvent("Ads was disabled");
    }

    /// <summary>
    /// The handler is subscribed just before the ad is shown and removes itself when called, so
    /// each shown ad pays once.
    /// </summary>
    public void WatchFullscreenAdAndGetPrize()
    {
        GameManager.FullScreenAdWasShowen += GetPrizeForAd;
        GameManager.Access.ShowFullscreenAd();
    }

    /// <summary>
    /// Reward for one fullscreen ad: 100 credits.
    /// </summary>
    void GetPrizeForAd()
    {
        GameManager.FullScreenAdWasShowen -= GetPrizeForAd;
        GameManager.Access.Player.AddMoney(100);
        SocialManager.Access.LogEvent("Fullscreen Ad was showen");
    }


    /// <summary>
    /// The product id is the count followed by "money", e.g. 1000 gives "1000money". When the
    /// client is not connected the call only starts a connection and no purchase is made, so the
    /// player has to press again.
    /// </summary>
    public void GetMoney(int count)
    {
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            this.money = (ObscuredInt)count;
            UM_InAppPurchaseManager.Client.Purchase(count + "money");
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += AddMoney;
        }
        else
        {
            UM_InAppPurchaseManager.Client.Connect();
        }
    }

    /// <summary>
    /// Removes itself first so the next purchase doesn't also run it; on success it credits the
    /// stored amount, logs and saves, and reports the price to Appodeal. Failed results change
    /// nothing.
    /// </summary>
    void AddMoney(UM_PurchaseResult r)
    {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= AddMoney;
        if (r.isSuccess)
        {
            print(r.product.ActualPriceValue + " " + r.product.CurrencyCode);
            GameManager.Access.Player.AddMoney(this.money);
            SocialManager.Access.LogEvent("MoneyPurchased", this.money);
            GameManager.Access.Player.SavePlayerData();

            Appodeal.trackInAppPurchase(r.product.ActualPriceValue,r.product.CurrencyCode);
        }
    }

    /// <summary>
    /// Same flow as GetMoney with product id count + "xpboost", storing the hours in a field for
    /// AddXPBoost.
    /// </summary>
    public void GetXPBoost(int count)
    {
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            this.hours = (ObscuredInt)count;
            UM_InAppPurchaseManager.Client.Purchase(count + "xpboost");
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += AddXPBoost;
        }
        else
        {
            UM_InAppPurchaseManager.Client.Connect();
        }
    }

    /// <summary>
    /// Single-use purchase callback: on success adds the stored hours of boost, logs them and
    /// reports the price; the boost data is not saved here.
    /// </summary>
    void AddXPBoost(UM_PurchaseResult r)
    {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= AddXPBoost;
        if (r.isSuccess)
        {
            GameManager.Access.Player.AddBoostTime((ObscuredInt)this.hours);
            SocialManager.Access.LogEvent("XPPurchased", this.hours);

            Appodeal.trackInAppPurchase(r.product.ActualPriceValue,r.product.CurrencyCode);
        }
    }




    /// <summary>
    /// Asks for a video ad, shows a preloader and polls for up to 5 seconds of unscaled time, so it
    /// still counts down if the game is paused by time scale.
    /// </summary>
    IEnumerator WaitForVideo()
    {
        float timer = 5;

        GameManager.Access.CheckVideoAds();
        MNP.ShowPreloader(string.Empty, LanguageManager.Instance.GetTextValue("Loading"));

        while (!GameManager.Access.isVideoAdReady() && timer > 0)
        {
            timer -= Time.unscaledDeltaTime;
            yield return null;
        }

        MNP.HidePreloader();

        // The spin is hooked to the video-end event only when a video is ready; otherwise a popup
        // is shown and a new ad check started.
        if (GameManager.Access.isVideoAdReady())
        {
            GameManager.VideoWasShowen += RotateWheel;
            GameManager.Access.ShowVideo();
        }
        else
        {
            GameManager.Access.CheckVideoAds();
            MNPopup yn = new MNPopup("No internet connection", "Please, check it, or try later");
            yn.AddAction("Ok", delegate { });
            yn.Show();
        }

        // Runs in both outcomes, so the spin button is usable again after success or failure.
        RotateWheelButton.interactable = true;
        SocialManager.Access.LogEvent("Fortune Wheel - 'Spin' button pressed");
    }

    /// <summary>
    /// Entry point of the wheel flow, bound to the spin button.
    /// </summary>
    public void WatchVideoForWheelFortune()
    {
        StartCoroutine(WaitForVideo());
    }



    /// <summary>
    /// Animates from the current angle to current + angle + 720, i.e. two extra full turns, using a
    /// random easing curve. GetPrize is called by name 7.5 seconds later on a timer of its own, not
    /// from the tween.
    /// </summary>
    void Rotation(float angle)
    {
        int curve = Random.Range(0, this.RotationCurve.Length);
        this.Wheel.SetAnimationRotation(Wheel.rectTransform.localEulerAngles, new Vector3(0, 0, Wheel.rectTransform.localEulerAngles.z + angle + 720), RotationCurve[curve], new AnimationCurve());
        this.Wheel.OpenCloseObjectAnimation();
        Invoke("GetPrize", 7.5f);
    }

    /// <summary>
    /// Video-end callback; it unsubscribes first so one video gives at most one spin, and a skipped
    /// video returns before the spin count changes.
    /// </summary>
    void RotateWheel(bool wasFinished)
    {
        GameManager.VideoWasShowen -= RotateWheel;

        if (!wasFinished) return;

        rotations++;
        this.prizelist = 0;

        // Spins 1–4 and 26 onward use table 0, 5–19 table 1, 20–24 table 2. The first spin in each
        // range starts at a random index (0–2, 0–5, 0–2), later spins step forward one entry,
        // wrapping at the table length. E.g. spin 5 picks index 4 in table 1, spin 6 gives 5, spin
        // 22 after a start of 1 at spin 20 gives 3.
        if ((int)rotations < 5 || (int)rotations > 25)
        {
            this.prizelist = 0;
            if (rotations == 1 || (int)rotations == 26)
                this.PrizePos = Random.Range(0, 3);
            else
            {
                this.PrizePos++;
                if (PrizePos > prizes[0].Length - 1)
                    this.PrizePos = 0;
            }
        }
        else if (rotations < 20)
        {
            this.prizelist = 1;
            if (rotations == 5)
                this.PrizePos = Random.Range(0, 6);
            else
            {
                this.PrizePos++;
                if (PrizePos > prizes[1].Length - 1)
                    this.PrizePos = 0;
            }
        }
        else if (rotations < 25)
        {
            if (rotations == 20)
                this.PrizePos = Random.Range(0, 3);
            else
            {
                this.PrizePos++;
                if (PrizePos > prizes[2].Length - 1)
                    this.PrizePos = 0;
            }
            this.prizelist = 2;
        }

        Prize = prizes[this.prizelist][this.PrizePos];

        float angle = 0;

        // Each prize has a fixed stop angle, 51.5 degrees apart from Auto at 51.5 to
        // TuningIterations at 360; angle stays 0 for a prize without a case.
        switch (Prize)
        {
            case FortuneWheelPrizes.Auto:
                angle = 51.5f;
                break;
            case FortuneWheelPrizes.Money:
                angle = 103;
                break;
            case FortuneWheelPrizes.XP:
                angle = 154.5f;
                break;
            case FortuneWheelPrizes.XPBooster:
                angle = 206;
                break;
            case FortuneWheelPrizes.Nothing:
                angle = 257.5f;
                break;
            case FortuneWheelPrizes.StylingDetail:
                angle = 309;
                break;
            case FortuneWheelPrizes.TuningIterations:
                angle = 360;
                break;
        }

        // Turns the absolute target into a forward offset from the current angle, adding 360 when
        // negative. E.g. Money (103) with the wheel at 200: 103 - 200 = -97, +360 = 263; Rotation
        // then targets 200 + 263 + 720 = 1183, which is 103 modulo 360.
        angle = angle - Wheel.rectTransform.localEulerAngles.z < 0 ? angle - Wheel.rectTransform.localEulerAngles.z + 360 : angle - Wheel.rectTransform.localEulerAngles.z;


        Rotation(angle);
    }

    /// <summary>
    /// Builds the prize text for tuning steps; the icon starts as a blank sprite from a 1x1 texture
    /// and the part name is found by comparing tun with each tuning field of the vehicle using ==.
    /// If none matches, the blank icon and empty brackets remain.
    /// </summary>
    private PrizeInfo GetInfoForTuning(VehicleUtility.Tuning tun, Vehicle currentVeh, int iterations)
    {
        Sprite icon = Sprite.Create(new Texture2D(1, 1), new Rect(), Vector2.zero);
        string fullText = LanguageManager.Instance.GetTextValue("YouWin") + " " + iterations + LanguageManager.Instance.GetTextValue("Upgrades") + LanguageManager.Instance.GetTextValue("for") + " [";
        string shortText = "+" + iterations + " [" + currentVeh.fullName + "]";

        if (tun == currentVeh.Mass) { icon = Mass; fullText += LanguageManager.Instance.GetTextValue("Mass"); }
        else if (tun == currentVeh.Engine) { icon = Engine; fullText += LanguageManager.Instance.GetTextValue("Engine"); }
        else if (tun == currentVeh.Brakes) { icon = Brakes; fullText += LanguageManager.Instance.GetTextValue("Brakes"); }
        else if (tun == currentVeh.Transmission) { icon = Transmission; fullText += LanguageManager.Instance.GetTextValue("Transmission"); }
        else if (tun == currentVeh.Supercharger) { icon = Supercharger; fullText += LanguageManager.Instance.GetTextValue("Supercgarger"); }
        else if (tun == currentVeh.SuspensionLength) { icon = SuspensionLength; fullText += LanguageManager.Instance.GetTextValue("SuspensionLength"); }
        else if (tun == currentVeh.SuspensionStrength) { icon = SuspensionStrength; fullText += LanguageManager.Instance.GetTextValue("SuspensionHardness"); }
        else if (tun == currentVeh.WheelsAngle) { icon = WheelsAngle; fullText += LanguageManager.Instance.GetTextValue("WheelsAngle"); }
        else if (tun == currentVeh.WheelsBase) { icon = WheelsBase; fullText += LanguageManager.Instance.GetTextValue("WheelsBase"); }

        fullText += "]";

        return new PrizeInfo(fullText, shortText, icon);
    }

    /// <summary>
    /// Builds the prize text for a styling part, numbering it from 1 (id 0 shows as #1); the icon
    /// and plural part name come from the detail's styling class.
    /// </summary>
    private PrizeInfo GetInfoForStyling(VehicleUtility.Detail detail, string carname)
    {
        Sprite icon = Sprite.Create(new Texture2D(1, 1), new Rect(), Vector2.zero);
        string fullText = LanguageManager.Instance.GetTextValue("YouWin");
        string shortText = "#" + (detail.id + 1) + " " + LanguageManager.Instance.GetTextValue("for") + " [" + carname + "]";

        if (detail.StylingClass == VehicleUtility.StylingVariation.Body) { icon = Body; fullText += LanguageManager.Instance.GetTextValue("Bodies"); }
        else if (detail.StylingClass == VehicleUtility.StylingVariation.Hood) { icon = Hood; fullText += LanguageManager.Instance.GetTextValue("Hoods"); }
        else if (detail.StylingClass == VehicleUtility.StylingVariation.Roof) { icon = Roof; fullText += LanguageManager.Instance.GetTextValue("Roofs"); }
        else if (detail.StylingClass == VehicleUtility.StylingVariation.Spoiler) { icon = Spoiler; fullText += LanguageManager.Instance.GetTextValue("Spoilers"); }
        else if (detail.StylingClass == VehicleUtility.StylingVariation.Wheels) { icon = Wheels; fullText += LanguageManager.Instance.GetTextValue("Wheels"); }

        fullText = fullText + " #" + (detail.id + 1) + " " + LanguageManager.Instance.GetTextValue("for") + " [" + carname + "]";

        return new PrizeInfo(fullText, shortText, icon);
    }

    /// <summary>
    /// Grants the prize chosen by RotateWheel, inserts its description at the head of lastPrizes,
    /// then shows the notification and logs the spin.
    /// </summary>
    void GetPrize()
    {
        switch (Prize)
        {
            case FortuneWheelPrizes.Money:
                // Credits are a random amount times (table + 1), the upper bound 301 being
                // exclusive.
                int m = (Random.Range((int)prizelist < 1 ? 600 : 200, 301)) * ((int)this.prizelist + 1);
                lastPrizes.Insert(0, new PrizeInfo(LanguageManager.Instance.GetTextValue("YouWin") + m.ToString() + " " + LanguageManager.Instance.GetTextValue("Credits") + "!","+" + m.ToString(),MoneyS));
                GameManager.Access.Player.AddMoney(m);
                GameManager.Access.Player.SavePlayerData();
                break;

            case FortuneWheelPrizes.XP:
                // XP is 150 to 250 (251 is exclusive) times (table + 1); e.g. table 1 gives 300 to
                // 500. It is added without the XP boost.
                int xp = (Random.Range(150, 251)) * ((int)prizelist + 1);
                lastPrizes.Insert(0, new PrizeInfo(LanguageManager.Instance.GetTextValue("YouWin") + xp.ToString() + " " + LanguageManager.Instance.GetTextValue("XPpoints") + "!", "+" + xp.ToString(),XPS));
                GameManager.Access.Player.AddXPWithoutBoost(xp);
                GameManager.Access.Player.SavePlayerData();
                break;

            case FortuneWheelPrizes.XPBooster:
                // Boost hours equal table + 1, so 1 to 3; the hour word uses the "1hour" key for 1
                // and the "2_3hours" key for 2 or 3.
                int h = (int)prizelist + 1;
                lastPrizes.Insert(0, new PrizeInfo(LanguageManager.Instance.GetTextValue("YouWin") + h.ToString() + " " + (h == 1 ? LanguageManager.Instance.GetTextValue("1hour") : (h == 2 || h == 3 ? LanguageManager.Instance.GetTextValue("2_3hours") : LanguageManager.Instance.GetTextValue("hours"))) + " " + LanguageManager.Instance.GetTextValue("for") + " [" + LanguageManager.Instance.GetTextValue("XPBooster") + "]", "+" + h.ToString(), Booster));
                GameManager.Access.Player.AddBoostTime(h);
                break;

            case FortuneWheelPrizes.Nothing:
                lastPrizes.Insert(0, new PrizeInfo(LanguageManager.Instance.GetTextValue("YouLose"), string.Empty, Nothing));
                break;

            // Picks a random car the player does not have from the tagged Garage object.
            case FortuneWheelPrizes.Auto:
                Garage garage = GameObject.FindGameObjectWithTag("Garage").GetComponent<Garage>();
                List<Vehicle> possible = new List<Vehicle>();

                for (int i = 0; i < garage.cars.Length; i++)
                {
                    if (!garage.cars[i].DoHave())
                        possible.Add(garage.cars[i]);
                }

                if (possible.Count > 0)
                {
                    Vehicle car = possible[Random.Range(0, possible.Count)];
                    lastPrizes.Insert(0, new PrizeInfo(LanguageManager.Instance.GetTextValue("YouWin") + car.fullName + "!",car.fullName,Car));
                    car.Get(true, true);
                }
                else
                {
                    // With no car left to give, the prize becomes Nothing and GetPrize runs again;
                    // the return stops this call so the notification and log happen only once, in
                    // the inner call.
                    Prize = FortuneWheelPrizes.Nothing;
                    GetPrize();
                    return;
                }
                break;

            // Gathers every styling detail of the current car not yet owned across bodies, hoods,
            // roofs, wheels and spoilers, then marks one random detail as owned and saves the
            // vehicle.
            case FortuneWheelPrizes.StylingDetail:
                Garage garage1 = GameObject.FindGameObjectWithTag("Garage").GetComponent<Garage>();
                List<VehicleUtility.Detail> details = new List<VehicleUtility.Detail>();
                VehicleUtility.Details[] detailSets = new VehicleUtility.Details[]
                {garage1.CurrentVehicle.Bodies, garage1.CurrentVehicle.Hoods, garage1.CurrentVehicle.Roofs, garage1.CurrentVehicle.Wheels, garage1.CurrentVehicle.Spoilers};

                for (int i = 0; i < detailSets.Length; i++)
                    for (int j = 0; j < detailSets[i].AwalibleDetails.Length; j++)
                    {
                        if (!detailSets[i].AwalibleDetails[j].doHave)
                            details.Add(detailSets[i].AwalibleDetails[j]);
                    }

                if (details.Count > 0)
                {
                    var detail = details[Random.Range(0, details.Count)];
                    lastPrizes.Insert(0, GetInfoForStyling(detail,garage1.CurrentVehicle.fullName));
                    detail.doHave = true;
                    garage1.CurrentVehicle.SaveVehicleData();
                }
                else
                {
                    // No unowned detail left: falls back to Nothing the same way as the Auto case.
                    Prize = FortuneWheelPrizes.Nothing;
                    GetPrize();
                    return;
                }
                break;

            // Collects the current car's tunings that pass the iteration check, levels up one at
            // random, then refreshes rating, saved data and sliders before describing it.
            case FortuneWheelPrizes.TuningIterations:
                Garage garage2 = GameObject.FindGameObjectWithTag("Garage").GetComponent<Garage>();
                List<VehicleUtility.Tuning> tunings = new List<VehicleUtility.Tuning>();
                VehicleUtility.Tuning[] allTunings = new VehicleUtility.Tuning[]
                {garage2.CurrentVehicle.Brakes, garage2.CurrentVehicle.Mass, garage2.CurrentVehicle.Engine, garage2.CurrentVehicle.Transmission, garage2.CurrentVehicle.SuspensionLength, garage2.CurrentVehicle.SuspensionStrength, garage2.CurrentVehicle.WheelsBase, garage2.CurrentVehicle.WheelsAngle};

                for (int i = 0; i < allTunings.Length; i++)
                    if (allTunings[i].GetMaxIteration() < allTunings[i].Iterations)
                    {
                        tunings.Add(allTunings[i]);
                    }

                if (tunings.Count > 0)
                {
                    var tun = tunings[Random.Range(0, tunings.Count)];
                    // The step count shown to the player is table + 2, e.g. 2 for table 0 and 4
                    // for table 2, matching what is passed to GetInfoForTuning.
                    tun.LevelUp(tun.GetMaxIteration() + this.prizelist + 2,true);
                    garage2.CurrentVehicle.UpdateCarRating();
                    garage2.CurrentVehicle.SaveVehicleData();
                    garage2.manager.carInfo.UpdateSliders(garage2.CurrentVehicle);
                    lastPrizes.Insert(0, GetInfoForTuning(tun, garage2.CurrentVehicle,this.prizelist + 2));
                }
                else
                {
                    // No tuning qualifies: falls back to Nothing like the other cases.
                    Prize = FortuneWheelPrizes.Nothing;
                    GetPrize();
                    return;
                }
                break;

        }

        // The notification reads the newest entry, which every case above has just inserted at
        // index 0.
        PrizeNotif.gameObject.SetActive(true);
        PrizeNotif.rectTransform.GetChild(0).GetComponent<Image>().sprite = lastPrizes[0].icon;
        PrizeNotif.GetComponentInChildren<Text>().text = lastPrizes[0].fullText;
        this.LastPrizesList.OpenCloseObjectAnimation();

        // Logs the running spin count with the prize kind, after any fallback to Nothing.
        SocialManager.Access.LogEvent("Fortune Wheel was rotated",(int)rotations,new Dictionary<string, object>() { { "Prize", Prize.ToString() } });
    }

    /// <summary>
    /// Fills the three row groups under LastPrizesList (children 1 to 3) from the newest prizes; in
    /// each group child 1 is the icon and child 2 the short text, both hidden when there are fewer
    /// prizes than rows.
    /// </summary>
    public void FillLastPrizesList()
    {
        for(int i = 0; i < 3; i++)
        {
            var group = this.LastPrizesList.rectTransform.GetChild(i + 1);

            if (i < lastPrizes.Count)
            {
                group.GetChild(1).gameObject.SetActive(true);
                group.GetChild(2).gameObject.SetActive(true);
                group.GetChild(1).GetComponent<Image>().sprite = lastPrizes[i].icon;
                group.GetChild(2).GetComponent<Text>().text = lastPrizes[i].shortText;
            }
            else
            {
                group.GetChild(1).gameObject.SetActive(false);
                group.GetChild(2).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Page handlers are toggle callbacks; they log only when the page is switched on.
    /// </summary>
    public void OpenMoneyPage(bool on)
    {
        if (on)
            SocialManager.Access.LogEvent("Store",0, new Dictionary<string, object>() { { "Page", "Money" } });
    }

    /// <summary>
    /// Shows the boost timer and starts its update loop only while a boost is active; it also runs
    /// on every XPBoostWasChanged event while the store is enabled.
    /// </summary>
    public void ChangeBoosterTimerState()
    {
        if (GameManager.Access.Player.DoBoostActive())
        {
            this.BoostTimerText.gameObject.SetActive(true);          
            StartCoroutine(ShowBoosterTime());
        }
    }

    /// <summary>
    /// Switching the XP page off hides the timer text, which also ends the ShowBoosterTime loop on
    /// its next check.
    /// </summary>
    public void OpenXPPage(bool on)
    {
        if (on)
        {
            ChangeBoosterTimerState();
            SocialManager.Access.LogEvent("Store",0,new Dictionary<string, object>() { { "Page", "XP" } });
        }
        else
            BoostTimerText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes the remaining boost time once a second for as long as the timer text is active.
    /// </summary>
    IEnumerator ShowBoosterTime()
    {
        StopCoroutine(ShowBoosterTime());
        WaitForSeconds sec = new WaitForSeconds(1);

        while (this.BoostTimerText.gameObject.activeSelf)
        {
            this.BoostTimerText.text = GameManager.Access.Player.GetBoostTime();
            yield return sec;
        }
    }

    public void OpenFortunePage(bool on)
    {
        if (on)
            SocialManager.Access.LogEvent("Store", 0, new Dictionary<string, object>() { { "Page", "Fortune" } });
    }


    public void OpenTasksPage(bool on)
    {
        if (on)
            SocialManager.Access.LogEvent("Store", 0, new Dictionary<string, object>() { { "Page", "Tasks" } });
    }

    /// <summary>
    /// Shows only the bonus buttons whose reward key is not yet set; the VK button also needs the
    /// Russian language code, and the rate button depends on a "Rated" key.
    /// </summary>
    public void OpenFreePage(bool on)
    {
        if (on)
        {
            this.FBButton.SetActive(!PlayerPrefs.HasKey("ffb"));
            this.TWButton.SetActive(!PlayerPrefs.HasKey("ftw"));
            this.VKButton.SetActive(!PlayerPrefs.HasKey("fvk") && LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == "ru");
            this.RateButton.SetActive(!PlayerPrefs.HasKey("Rated"));
            SocialManager.Access.LogEvent("Store", 0, new Dictionary<string, object>() { { "Page", "Free" } });
        }
    }
    #endregion

}
