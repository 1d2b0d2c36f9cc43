/*
 * Builds the garage screens beside the cars onto the canvas GarageScene passes in. These are the
 * game-mode and track picker with one card per LevelSelect.Levels value, the store with five
 * tabbed pages, the daily bonus window, the special offer, rate and share panels, settings, and
 * the music manager. Build runs them in a set order: the store comes before the bonus, because the
 * bonus links to store pages 2 and 3, and the share panel comes before settings, because settings
 * takes a share button and the grid from it. Controls are joined to handlers through Kit.Wire by
 * method name. FadeEnd fires its event a set delay after its object is enabled, which is how the
 * track fade leads to LoadLevel.
 */
using System;
using System.Collections.Generic;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Modes = GameSessionSettings.GameModes;

namespace Example
{
    /// <summary>
    /// The garage's screens beside the cars: track picker, daily bonus, store and wheel, special
    /// offer, rate, share, settings, music and language.
    /// </summary>
    public static class GarageScreens
    {
        /// <summary>
        /// Each name serves as a mode button's name, its label's localization key, and the string
        /// passed to SelectGameMode.
        /// </summary>
        static readonly string[] ModeNames = { "Time", "Duel", "Drag", "Drift", "Gymkhana", "Circle", "Chase", "Bet" };

        public static void Build(Transform canvas, ManagerGarageUI manager, Garage garage, MainPanel mainPanel)
        {
            // The picker is built first, so its LowMoney can come from the manager's tip set up by
            // GarageScene.
            manager.levelSelect = LevelPicker(canvas, manager);
            Toggle storeToggle = mainPanel.StoreToggler;
            // An existing store toggle on the bar is reused. Otherwise one is created that calls
            // changeStoreState, with a Store label.
            if (storeToggle == null)
            {
                storeToggle = mainPanel.StoreToggler = Kit.Toggle("StoreToggler", mainPanel.transform, mainPanel, "changeStoreState");
                Localized("StoreLabel", storeToggle.transform, "Store");
            }
            // Leaving the store turns the toggle off again.
            Kit.Wire(garage.BackFromStore, storeToggle, "set_isOn", false);
            // The store's tab toggles are returned so the bonus window can link to pages 2
            // (Fortune) and 3 (Free).
            Toggle[] pages = StoreScreen(canvas, manager, garage, mainPanel, storeToggle);
            Bonus(canvas, storeToggle, pages);
            manager.SpecialOfferButton = Offer(canvas);
            // Share is built before settings, because SettingsScreen looks up VKShare and the grid
            // inside the share panel.
            manager.settings = SettingsScreen(canvas, Share(canvas, manager));
            // ComingScreen and ShareLOGO are created, inactive, only when nothing has set them
            // already.
            if (manager.ComingScreen == null)
                manager.ComingScreen = Kit.Obj("ComingScreen", canvas, false);
            if (manager.ShareLOGO == null)
                manager.ShareLOGO = Kit.Picture("ShareLogo", canvas, false).gameObject;
            Music();
        }

        static Text Localized(string name, Transform parent, string key)
        {
            Text t = Kit.Label(name, parent);
            t.gameObject.AddComponent<LocalizedText>().localizedKey = key;
            return t;
        }

        static RectTransform Rect(string name, Transform parent, bool active = true)
        {
            // A RectTransform is added to a new object, which can be created inactive.
            return Kit.Obj(name, parent, active).AddComponent<RectTransform>();
        }

        /// <summary>A tween that scales its object: it pulses and stays shown.</summary>
        static EasyTween Pulse(GameObject go)
        {
            EasyTween t = go.AddComponent<EasyTween>();
            // Only scale is animated, towards 1.1 on x and y with z kept at 1.
            t.animationParts.ScalePropetiesAnim.ScaleEnabled = true;
            t.animationParts.ScalePropetiesAnim.EndScale = new Vector3(1.1f, 1.1f, 1f);
            return t;
        }

        static LevelSelect LevelPicker(Transform canvas, ManagerGarageUI manager)
        {
            LevelSelect ls = Kit.Add<LevelSelect>("LevelSelect", canvas);
            // The mode panel is the picker's own tween, and each of its eight buttons passes its
            // name to SelectGameMode.
            EasyTween modes = ls.tween = Kit.Tween("GameModes", ls.transform);
            // The track list slides in and out, so its cards stay active for SelectGameMode.
            EasyTween tracks = Rect("Tracks", modes.transform).gameObject.AddComponent<EasyTween>();
            // Tracks animates from 2000 units below to zero with empty curves. Its anchored
            // position is set to that start point too, so it begins there before any animation.
            tracks.SetAnimationPosition(new Vector2(0, -2000), Vector2.zero, new AnimationCurve(), new AnimationCurve());
            tracks.rectTransform.anchoredPosition = new Vector2(0, -2000);
            foreach (string mode in ModeNames)
                Localized(mode + "Label", Kit.Button(mode, modes.transform, ls, "SelectGameMode", mode).transform, mode);
            // The two Back events each flip their own panel: BackFromGameMode the modes,
            // BackFromLevelsSelect the track list.
            Kit.Wire(ls.BackFromGameMode, modes, "OpenCloseObjectAnimation");
            Kit.Wire(ls.BackFromLevelsSelect, tracks, "OpenCloseObjectAnimation");

            // The list's tween shows the chosen track's settings; the chosen card moves to LevelPosition.
            RectTransform settings = Rect("TrackSettings", tracks.transform, false);
            ls.LevelsContent = Rect("LevelsContent", tracks.transform);
            // LevelsContent's tween drives the TrackSettings rect, which starts inactive. Each
            // card's click flips this tween.
            ls.LevelsContent.gameObject.AddComponent<EasyTween>().rectTransform = settings;
            ls.LevelPosition = Rect("LevelPosition", tracks.transform);
            // LevelPosition sits 300 units to the left of the track list's origin.
            ls.LevelPosition.anchoredPosition = new Vector2(-300, 0);
            ls.MoneyPrize = Kit.Label("MoneyPrize", settings);
            ls.XPPrize = Kit.Label("XPPrize", settings);
            ls.TargetText = Kit.Label("TargetText", settings);
            ls.DifficultSlider = Kit.Obj("Difficulty", settings);
            // Difficulty is made with the arguments 0 and 2 and whole-number steps, and it calls
            // SetDifficult.
            Slider difficulty = Kit.Slider("DifficultySlider", ls.DifficultSlider.transform, 0, 2, ls, "SetDifficult");
            difficulty.wholeNumbers = true;
            ls.Option1 = Kit.Toggle("Option1", settings, ls, "Option1Action");
            Kit.Label("Option1Label", ls.Option1.transform);
            ls.Option2 = Kit.Toggle("Option2", settings, ls, "Option2Action");
            Localized("Option2Label", ls.Option2.transform, "Ghost");
            // Day passes 0 and Night passes 1 to SetTimeOfDay.
            Kit.Button("Day", settings, ls, "SetTimeOfDay", 0);
            Kit.Button("Night", settings, ls, "SetTimeOfDay", 1);
            Text play = Localized("PlayLabel", Kit.Button("Play", settings, ls, "Play").transform, "Play");
            // The price to play sits under the Play label.
            ls.PriceToPlayText = Kit.Label("PriceToPlay", play.transform);
            ls.LowMoney = manager.LowMoney;

            // The black fade's FadeEnd calls LoadLevel, and the fade is kept as globalFade, so
            // enabling it loads a track once FadeEnd's delay has passed.
            EasyTween fade = Kit.Tween("Fade", canvas);
            fade.gameObject.AddComponent<Image>().color = Color.black;
            Kit.Wire(fade.gameObject.AddComponent<FadeEnd>().onEnd, ls, "LoadLevel");
            ls.globalFade = fade;

            // There is one card per LevelSelect.Levels name, in declaration order, and
            // targets.LevelName is the value numbered i.
            string[] names = Enum.GetNames(typeof(LevelSelect.Levels));
            Dictionary<string, int> family = new Dictionary<string, int>();
            ls.levels = new Level[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // The tracks of a family unlock 2 levels apart; the first of each is open.
                string kind = names[i].Split('_', '1', '2', '3', '4')[0];
                int n;
                // n counts earlier tracks of the same family, and it is 0 for the first because
                // TryGetValue leaves it 0 on a miss.
                family.TryGetValue(kind, out n);
                family[kind] = n + 1;
                Level level = Kit.Tween(names[i], ls.LevelsContent).gameObject.AddComponent<Level>();
                Button card = level.gameObject.AddComponent<Button>();
                // A card's click flips the settings tween, then calls Choose and MoveToPos on its
                // Level.
                Kit.Wire(card.onClick, ls.LevelsContent.GetComponent<EasyTween>(), "OpenCloseObjectAnimation");
                Kit.Wire(card.onClick, level, "Choose");
                Kit.Wire(card.onClick, level, "MoveToPos");
                // In each family, the first track needs level 1 and costs 50, the second needs 3
                // and costs 150, and the third needs 5 and costs 250.
                level.MinLevel = 1 + 2 * n;
                level.price = 50 + 100 * n;
                // The MinLevel and Price badges start inactive, and each holds a Value label.
                level.MinimumLevel = Kit.Obj("MinLevel", level.transform, false);
                Kit.Label("Value", level.MinimumLevel.transform);
                level.PriceToUnlock = Kit.Obj("Price", level.transform, false);
                Kit.Label("Value", level.PriceToUnlock.transform);
                LevelTargetResults targets = level.targets = ScriptableObject.CreateInstance<LevelTargetResults>();
                targets.LevelName = (LevelSelect.Levels)i;
                // Underscores become spaces in the shown track name.
                targets.LevelNameString = names[i].Replace('_', ' ');
                level.LevelNameText = Kit.Label("Name", level.transform, targets.LevelNameString);
                Modes[] offered = ModesOf(kind);
                targets.Targets = new LevelTargetResults.ResultForGameMode[offered.Length];
                for (int m = 0; m < offered.Length; m++)
                {
                    // Each offered mode sets the Level bool field whose name equals the mode, such
                    // as Drift, by reflection, so Level needs a public field for every mode used
                    // here.
                    typeof(Level).GetField(offered[m].ToString()).SetValue(level, true);
                    // Values grow with the track's overall index i, not its place in the family.
                    // Drift and Gymkhana target 5000 + 500i and other modes 60 + 5i. For i = 2, a
                    // Time target is 70, with 120 XP and 170 money.
                    targets.Targets[m] = new LevelTargetResults.ResultForGameMode
                    {
                        Mode = offered[m],
                        TargetResult = offered[m] == Modes.Drift || offered[m] == Modes.Gymkhana ? 5000 + 500 * i : 60 + 5 * i,
                        XPPrize = 100 + 10 * i,
                        MoneyPrize = 130 + 20 * i
                    };
                }
                ls.levels[i] = level;
            }
            return ls;
        }

        static Modes[] ModesOf(string kind)
        {
            // Five families have fixed mode lists. Any other family must equal a GameModes name,
            // which becomes its only mode; otherwise Enum.Parse throws ArgumentException.
            switch (kind)
            {
                case "Desert":
                    return new[] { Modes.Time, Modes.Duel, Modes.Chase, Modes.Bet };
                case "Offroad":
                    return new[] { Modes.Time, Modes.Duel };
                case "Drag":
                    return new[] { Modes.Drag, Modes.Bet };
                case "Circle":
                    return new[] { Modes.Circle, Modes.Duel };
                case "City":
                    return new[] { Modes.Chase, Modes.Time };
                default:
                    return new[] { (Modes)Enum.Parse(typeof(Modes), kind) };
            }
        }

        static void Bonus(Transform canvas, Toggle storeToggle, Toggle[] pages)
        {
            DailyBonus bonus = Kit.Add<DailyBonus>("DailyBonus", canvas);
            Button open = Kit.Button("BonusButton", bonus.transform);
            Localized("BonusLabel", open.transform, "DailyBonus");
            // The open button pulses to draw the eye, and its label is localized.
            Pulse(open.gameObject);
            bonus.OpenButton = open.gameObject;
            EasyTween window = Kit.Tween("BonusWindow", bonus.transform);
            // Opening flips the window and calls Show, and closing calls Hide and flips it back.
            Kit.Wire(open.onClick, window, "OpenCloseObjectAnimation");
            Kit.Wire(open.onClick, bonus, "Show");
            Button close = Kit.Button("BonusClose", window.transform, bonus, "Hide");
            Kit.Wire(close.onClick, window, "OpenCloseObjectAnimation");
            // Rewards are fixed label texts, from +200 on day 1 to +1000 on day 5. Each day button
            // passes its 0-based index to GetReward.
            int[] rewards = { 200, 350, 500, 750, 1000 };
            for (int i = 0; i < 5; i++)
            {
                Button day = bonus.DaysButtons[i] = Kit.Button("Day" + (i + 1), window.transform, bonus, "GetReward", i);
                Kit.Label("Reward", day.transform, "+" + rewards[i]);
                GameObject glow = Kit.Picture("Glow", day.transform).gameObject;
                // Each day's glow pulses through its own TweenAction.
                glow.AddComponent<TweenAction>().Tween = Pulse(glow);
            }
            // Days already given are tinted green, and the others stay white.
            bonus.DaysThatWasGiven = new Color(0.3f, 0.8f, 0.3f);
            bonus.Original = Color.white;
            bonus.TimerTxt = Kit.Label("BonusTimer", window.transform);
            bonus.NextBonusT = Localized("NextBonus", window.transform, "NextBonus").gameObject;
            bonus.GetYourBonusT = Localized("GetYourBonus", window.transform, "GetYourBonus").gameObject;
            bonus.RemindMeButton = Kit.Button("RemindMe", window.transform, bonus, "RemindMe").gameObject;
            Localized("RemindMeLabel", bonus.RemindMeButton.transform, "RemindMe");
            // While the next bonus waits, the window points to the wheel and the free presents.
            bonus.FortuneWheel = StoreLink("BonusToWheel", window, storeToggle, pages[2]);
            bonus.FreePresents = StoreLink("BonusToFree", window, storeToggle, pages[3]);
        }

        static GameObject StoreLink(string name, EasyTween window, Toggle storeToggle, Toggle page)
        {
            // The link flips the bonus window, switches the store on, then selects its page.
            Button b = Kit.Button(name, window.transform, window, "OpenCloseObjectAnimation");
            Kit.Wire(b.onClick, storeToggle, "set_isOn", true);
            Kit.Wire(b.onClick, page, "set_isOn", true);
            return b.gameObject;
        }

        static Toggle[] StoreScreen(Transform canvas, ManagerGarageUI manager, Garage garage, MainPanel mainPanel, Toggle storeToggle)
        {
            GameObject panel = Kit.Obj("Store", canvas, false);
            Store store = panel.AddComponent<Store>();
            store.manager = manager;
            // The bar's StoreState event shows or hides the store panel, which starts inactive,
            // and passes the change on to the store and the garage.
            Kit.Wire(mainPanel.StoreState, panel, "SetActive");
            Kit.Wire(mainPanel.StoreState, store, "CheckToggles");
            Kit.Wire(mainPanel.StoreState, garage, "ChangeShoppingMode");
            // Every public Sprite field of Store gets an empty sprite named after the field.
            foreach (System.Reflection.FieldInfo f in typeof(Store).GetFields())
                if (f.FieldType == typeof(Sprite))
                    f.SetValue(store, new Sprite { name = f.Name });
            // There is one rotation curve, which overshoots to 1.05 at 0.7 before settling at 1.
            store.RotationCurve = new[] { new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.05f), new Keyframe(1, 1)) };

            store.toggles = Kit.Add<ToggleGroup>("Tabs", panel.transform);
            // Tab order is fixed at 0 Money, 1 XP, 2 Fortune, 3 Free and 4 Tasks, and the index
            // uses below and the bonus links rely on it.
            string[] names = { "Money", "XP", "Fortune", "Free", "Tasks" };
            Transform[] pages = new Transform[names.Length];
            store.Toggles = new Toggle[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                pages[i] = Kit.Obj(names[i] + "Page", panel.transform, false).transform;
                // Each tab shows or hides its page through SetActive and calls the matching page
                // method, such as OpenMoneyPage.
                Toggle tab = store.Toggles[i] = Kit.Toggle(names[i] + "Tab", store.toggles.transform, pages[i].gameObject, "SetActive", store.toggles);
                Kit.Wire(tab.onValueChanged, store, "Open" + names[i] + "Page");
            }

            store.MoneyGrid = Kit.Add<GridLayoutGroup>("MoneyGrid", pages[0]);
            // Each money pack passes its amount to GetMoney, and each boost button below passes
            // its hours to GetXPBoost.
            foreach (int pack in new[] { 1000, 5000, 20000 })
                Kit.Label("Amount", Kit.Button("Money" + pack, store.MoneyGrid.transform, store, "GetMoney", pack).transform, "+" + pack);
            foreach (int hours in new[] { 2, 5, 24 })
                Kit.Button("Boost" + hours, pages[1], store, "GetXPBoost", hours);
            store.BoostTimerText = Kit.Label("BoostTimer", pages[1]);
            store.AdsBooster = Kit.Toggle("AdsBooster", pages[1], store, "SwithAdsInGame");

            Transform fortune = pages[2];
            // The wheel is a picture carrying its own tween, and Spin calls
            // WatchVideoForWheelFortune.
            store.Wheel = Kit.Picture("Wheel", fortune).gameObject.AddComponent<EasyTween>();
            store.RotateWheelButton = Kit.Button("Spin", fortune, store, "WatchVideoForWheelFortune");
            Localized("SpinLabel", store.RotateWheelButton.transform, "Spin");
            store.PrizeNotif = Kit.Tween("PrizeNotif", fortune);
            Kit.Picture("PrizeIcon", store.PrizeNotif.transform);
            Kit.Label("PrizeText", store.PrizeNotif.transform);
            Kit.Button("ViewPrize", store.PrizeNotif.transform, store, "ViewCarForPrize");
            // Ok refills the last-prizes list and hides the prize notice.
            Button ok = Kit.Button("PrizeOk", store.PrizeNotif.transform, store, "FillLastPrizesList");
            Kit.Wire(ok.onClick, store.PrizeNotif.gameObject, "SetActive", false);
            // Each of the three rows in the pulsing last-prizes list has a frame, an inactive icon
            // and a hidden text.
            store.LastPrizesList = Pulse(Rect("LastPrizes", fortune).gameObject);
            Localized("Title", store.LastPrizesList.transform, "LastPrizes");
            for (int i = 1; i <= 3; i++)
            {
                Transform row = Kit.Picture("Prize" + i, store.LastPrizesList.transform).transform;
                Kit.Picture("Frame", row);
                Kit.Picture("Icon", row, false);
                Kit.Label("Text", row).gameObject.SetActive(false);
            }
            // Any change of the Fortune tab also refills the last-prizes list.
            Kit.Wire(store.Toggles[2].onValueChanged, store, "FillLastPrizesList");
            // Viewing a won part leaves the store for the car.
            store.ViewCar = Kit.Button("ViewCar", panel.transform, storeToggle, "set_isOn", false);
            // ViewCar also hides the prize notice.
            Kit.Wire(store.ViewCar.onClick, store.PrizeNotif.gameObject, "SetActive", false);

            Transform free = pages[3];
            // Every button on the Free page calls the Store method with its own name, but only
            // some are stored on the store.
            store.FBButton = Kit.Button("FollowFB", free, store, "FollowFB").gameObject;
            store.TWButton = Kit.Button("FollowTW", free, store, "FollowTW").gameObject;
            store.VKButton = Kit.Button("FollowVK", free, store, "FollowVK").gameObject;
            Kit.Button("FollowIG", free, store, "FollowIG");
            Kit.Button("Poll", free, store, "OpenGoogleForm");
            store.EXMORefButton = Kit.Button("EXMORef", free, store, "EXMORef").gameObject;
            Kit.Button("WatchAd", free, store, "WatchFullscreenAdAndGetPrize");
            Kit.Button("Invite", free, store, "InviteFriendsFromFB");
            // The rate button has no store handler; instead Rate wires it to the rate window.
            Button rate = Kit.Button("RateUs", free);
            Localized("RateLabel", rate.transform, "RateUs");
            store.RateButton = rate.gameObject;
            Rate(canvas, rate);
            return store.Toggles;
        }

        static void Rate(Transform canvas, Button open)
        {
            EasyTween window = Kit.Tween("RateWindow", canvas);
            RateWindow rate = window.gameObject.AddComponent<RateWindow>();
            // Opening sets the prize and flips the window.
            Kit.Wire(open.onClick, rate, "SetPrize");
            Kit.Wire(open.onClick, window, "OpenCloseObjectAnimation");
            rate.Stars = new Image[5];
            for (int i = 0; i < 5; i++)
            {
                rate.Stars[i] = Kit.Picture("Star" + (i + 1), window.transform);
                // Star i passes its 0-based index, so the fifth star sends 4.
                Kit.Wire(rate.Stars[i].gameObject.AddComponent<Button>().onClick, rate, "SetStarNumber", i);
            }
            Kit.Button("RateClose", window.transform, window, "OpenCloseObjectAnimation");
        }

        static GameObject Offer(Transform canvas)
        {
            Button open = Kit.Button("SpecialOfferButton", canvas);
            // The offer button starts hidden, and its price text is a fixed label.
            open.gameObject.SetActive(false);
            Localized("OfferLabel", open.transform, "SpecialOffer");
            EasyTween window = Kit.Tween("SpecialOffer", canvas);
            Transform w = window.transform;
            SpecialOffer offer = window.gameObject.AddComponent<SpecialOffer>();
            offer.TimeCircle = Kit.Picture("TimeCircle", w);
            offer.Price = Kit.Label("OfferPrice", w, "$4.99");
            offer.MoneyCount = Kit.Label("OfferMoney", w);
            offer.XPBoostCount = Kit.Label("OfferBoost", w);
            offer.Close = Kit.Button("OfferClose", w, window, "OpenCloseObjectAnimation");
            Kit.Button("OfferGet", w, offer, "Get");
            // The button flips the offer window and calls OpenWindow.
            Kit.Wire(open.onClick, window, "OpenCloseObjectAnimation");
            Kit.Wire(open.onClick, offer, "OpenWindow");
            return open.gameObject;
        }

        static EasyTween Share(Transform canvas, ManagerGarageUI manager)
        {
            EasyTween panel = Kit.Tween("SharePanel", canvas);
            Localized("ShareLabel", Kit.Button("ShareButton", canvas, panel, "OpenCloseObjectAnimation").transform, "Share");
            panel.gameObject.AddComponent<GridLayoutGroup>();
            // Seven buttons each carry the name of the ManagerGarageUI method they call, and
            // SettingsScreen later finds VKShare by that name.
            foreach (string s in new[] { "UniversalShare", "FBShare", "TwitterShare", "InstaShare", "VKShare", "WhatsAppShare", "ShareToSnapchat" })
                Kit.Button(s, panel.transform, manager, s);
            return panel;
        }

        /// <summary>Settings' toggles: "+" on in the saved scene, object, handler, Settings field.</summary>
        static Settings SettingsScreen(Transform canvas, EasyTween sharePanel)
        {
            // The type is written in full because inside this method the bare name SettingsScreen
            // would mean the method itself.
            Settings s = Example.SettingsScreen.Build(canvas);
            Transform w = s.transform;
            s.InGarage = true;
            // The garage's sun, whose shadows the Shadows option switches.
            Kit.Obj("Sun", null, true, "Light").AddComponent<Light>().shadows = LightShadows.Hard;
            // Transform.Find with a plain name looks only at direct children, so SettingsToggle
            // must be a child of the canvas.
            Localized("SettingsLabel", canvas.Find("SettingsToggle"), "Settings");
            // The three Difficult buttons pass 0, 1 and 2 to SetDifficult.
            for (int i = 0; i < 3; i++)
                Kit.Button("Difficult" + i, w, s, "SetDifficult", i);
            s.GifQ = Kit.Slider("GifQuality", w);
            Kit.Slider("PhysicsAccuracy", w, 0f, 1f, s, "setPhysicsAccuracy");
            s.CustomizeControlBtn = Kit.Obj("CustomizeControls", w);
            s.CamRotation = Kit.Obj("CamRotation", w);
            s.EnterFBButton = Kit.Button("EnterFB", w, s, "AuthFB").gameObject;
            s.EnterVKButton = Kit.Button("EnterVK", w, s, "AuthVK").gameObject;
            s.LogoutButton = Kit.Button("Logout", w, s, "Logout").gameObject;
            s.VK = Kit.Obj("VK", w);
            // The VK share button is found by name inside the share panel, so Share must have
            // built it first.
            s.vkShare = sharePanel.transform.Find("VKShare").gameObject;
            s.shareGroup = sharePanel.GetComponent<GridLayoutGroup>();
            Kit.Button("ResetAll", w, s, "ResetAll");
            return s;
        }

        static void Music()
        {
            AudioManager audio = Kit.Add<AudioManager>("AudioManager");
            audio.player = audio.gameObject.AddComponent<AudioSource>();
            // The player starts silent at volume 0 and fades at speed 0.1.
            audio.player.volume = 0f;
            audio.fadeSpeed = 0.1f;
            audio.GarageClips = Clips("Garage", 150f);
            audio.RaceClips = Clips("Race", 120f);
        }

        static AudioClip[] Clips(string name, float length)
        {
            AudioClip[] clips = new AudioClip[3];
            for (int i = 0; i < clips.Length; i++)
                clips[i] = new AudioClip { name = name + (i + 1), length = length + 20 * i };
            return clips;
        }
    }

    /// <summary>
    /// The end of a panel's animation clip, as the clip's animation event marks it: the calls run
    /// delay seconds after the panel shows.
    /// </summary>
    public class FadeEnd : MonoBehaviour
    {
        /// <summary>
        /// At the default 0.5, onEnd runs half a second after each enable.
        /// </summary>
        public float delay = 0.5f;
        public UnityEvent onEnd = new UnityEvent();

        void OnEnable()
        {
            // End is found by name, and each enable schedules one call, so enabling twice within
            // the delay runs onEnd twice.
            Invoke("End", delay);
        }

        void End()
        {
            onEnd.Invoke();
        }
    }
}
