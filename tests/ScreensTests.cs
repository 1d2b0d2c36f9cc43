/*
 * Plays the garage scene's screens through taps and checks what they pay, save and show. The
 * constructor clears the purchase manager's static client, empties the logged errors, marks the
 * tutorial done and starts a fresh game. Dispose resets the clock offset, the paid-purchase flag,
 * the screen fill and the language, which tests change. Several tests call Restart and Start to
 * run a new launch over the same saved prefs. They move UnbiasedTime.Offset to make time-gated
 * rewards due.
 */
using System;
using System.Linq;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using Example;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The garage's screens (jobs 10-19), played through the garage scene, and their rules.</summary>
    public class ScreensTests : IDisposable
    {
        readonly Game game = new Game();

        public ScreensTests()
        {
            // A fresh device: billing not yet connected, nothing listening to it.
            typeof(UM_InAppPurchaseManager).GetField("client", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Emptying the log here lets Assert.Empty(Debug.Errors) judge only this test's own
            // errors.
            Debug.Errors.Clear();
            PlayerPrefs.SetString("Tutorial", "1");
            game.Start();
        }

        public void Dispose()
        {
            UnbiasedTime.Offset = TimeSpan.Zero;
            UM_InAppPurchaseManager.TestPurchasesPaid = false;
            // The screen is refilled grey so the black pixels of the effects test do not carry
            // over.
            Screen.Fill(new Color(0.5f, 0.5f, 0.5f, 1f));
            Application.systemLanguage = SystemLanguage.English;
            // Switching back to English undoes the Russian chosen in a settings test.
            LanguageManager.Instance.ChangeLanguage("en");
        }

        static int Money
        {
            get { return GameManager.Access.Player.GetMoney(); }
        }

        static ManagerGarageUI Manager
        {
            get { return Game.Find<ManagerGarageUI>("Canvas"); }
        }

        void Press(params string[] names)
        {
            // Each name gets one click, in the order given.
            foreach (string name in names)
                game.Do("tap " + name + " OnPointerClick");
        }

        static string Text(string name)
        {
            return Game.Find<Text>(name).text;
        }

        static bool Shown(string name)
        {
            return Host.FindActive(name) != null;
        }

        [Fact]
        public void PlayLoadsThePickedTrackWithItsSession()
        {
            Press("Choose", "Time");
            Assert.False(Shown("Drag_1"));
            // A locked track's card shows its minimum level and price.
            Assert.Equal("3", Text("Desert_2/MinLevel/Value"));
            Assert.Equal("150", Text("Desert_2/Price/Value"));
            Press("Desert_1");
            Assert.Equal("+130", Text("MoneyPrize"));
            Assert.Equal("Target result: 60", Text("TargetText"));
            Press("Play");
            // Play does not switch scenes at once: the track is loaded after the one-second wait.
            Assert.Equal("Garage", game.Scene);
            Assert.Empty(Debug.Errors);
            game.Do("wait 1");
            Assert.Equal("Desert_1", game.Scene);
            GameSessionSettings s = GameManager.Access.GetSessionSettings();
            Assert.Equal(GameSessionSettings.GameModes.Time, s.GameMode);
            Assert.Equal(LevelSelect.Levels.Desert_1, s.currentLevel);
            Assert.Equal("Desert_1[Time]", s.saveName);
            // -1 means no best has been saved for this track and mode.
            Assert.Equal(-1f, s.BestResult);
            // The session takes the figures shown on the card: a prize of 130, XP of 100 and a
            // target of 60.
            Assert.Equal(new[] { 130f, 100f, 60f }, new[] { s.MoneyPrize, s.XPPrize, s.targetResult });
        }

        [Fact]
        public void DifficultyScalesTheShownPrizesAndBetShowsItsOwn()
        {
            Press("Choose", "Duel", "Desert_1");
            // Slider values 1 and 2 scale the base 130 and 100 by 1.15 and 1.25.
            game.Do("tap DifficultySlider set_value 1");
            Assert.Equal("+140", Text("MoneyPrize")); // 149.5 floored to tens
            game.Do("tap DifficultySlider set_value 2");
            Assert.Equal("+160", Text("MoneyPrize")); // 162.5 floored to tens
            Assert.Equal("+125", Text("XPPrize")); // a multiple of 5 is kept
            Assert.Equal(2, GameManager.Access.GetSessionSettings().Difficult);
            // Two Backs return to the mode list. Bet shows its own fixed prizes and no difficulty
            // slider.
            Press("Back", "Back", "Bet", "Desert_1");
            Assert.Equal("+1000", Text("MoneyPrize"));
            Assert.Equal("+50", Text("XPPrize"));
            Assert.False(Shown("DifficultySlider"));
        }

        [Fact]
        public void LockedTrackIsBoughtOnPlayOrLowMoneyShows()
        {
            Press("Choose", "Drag", "Drag_2");
            Assert.Equal("150", Text("PriceToPlay"));
            // Spending 900 leaves 100, below the track's price of 150.
            GameManager.Access.Player.BuyItem(900);
            Press("Play");
            Assert.True(Manager.LowMoney.IsObjectOpened());
            // The low-money window opens and nothing is spent.
            Assert.Equal(100, Money);
            GameManager.Access.Player.AddMoney(100);
            Press("Play");
            game.Do("wait 1");
            // 200 - 150 = 50, paid as Play loads the track.
            Assert.Equal(50, Money);
            Assert.Equal("Drag_2", game.Scene);
        }

        [Fact]
        public void DailyBonusPaysTheDayThenWaitsADay()
        {
            Press("BonusButton");
            game.Do("wait 0.1");
            Assert.Equal("Get your bonus!", Text("GetYourBonus"));
            Press("Day2");
            // Day2 pays nothing before Day1 is claimed.
            Assert.Equal(1000, Money);
            Press("Day1");
            // Day1 pays 200.
            Assert.Equal(1200, Money);
            game.Do("wait 1.1");
            // The next bonus counts down from about 24 hours.
            Assert.StartsWith("23:59:5", Text("BonusTimer"));
            Assert.False(Shown("BonusButton"));
            Press("RemindMe");
            NotificationParams n = NotificationManager.Scheduled.Last();
            Assert.Equal("Daily bonus is ready!", n.Title);
            // The reminder is scheduled for when the countdown ends.
            Assert.InRange(n.Delay.TotalHours, 23.9, 24);
            Press("BonusClose");
            Assert.Empty(Debug.Errors);

            game.Restart();
            game.Start();
            // The claim is kept across a restart.
            Assert.False(Shown("BonusButton"));
            UnbiasedTime.Offset = TimeSpan.FromHours(24);
            game.Restart();
            game.Start();
            // Twenty-four hours later the button is back.
            Assert.True(Shown("BonusButton"));
            // The streak goes on after the restart: the second day pays 350.
            Press("BonusButton", "Day2");
            // 1200 + 350 = 1550.
            Assert.Equal(1550, Money);
            // Reopened during the countdown, the window runs one timer: its end toggles the button's pulse once.
            EasyTween pulse = Game.Find<DailyBonus>("DailyBonus").OpenButton.GetComponent<EasyTween>();
            game.Do("tap DailyBonus Show");
            Press("BonusClose");
            bool pulsing = pulse.IsObjectOpened();
            UnbiasedTime.Offset = TimeSpan.FromHours(48);
            game.Do("wait 2.1");
            Assert.True(Shown("BonusButton"));
            // The pulse state differs from its state before the countdown ended, so it toggled an
            // odd number of times.
            Assert.NotEqual(pulsing, pulse.IsObjectOpened());
        }

        [Fact]
        public void DailyRewardsFollowTheTableAndTheStreakResetsAfterAMissedDay()
        {
            Press("BonusButton");
            int[] table = { 200, 350, 500, 750, 1000, 1000 };
            for (int day = 0; day < table.Length; day++)
            {
                int before = Money;
                // Past day 5 the Day5 button is pressed again, for the sixth day's 1000.
                Press("Day" + Math.Min(day + 1, 5));
                Assert.Equal(before + table[day], Money);
                // The first day is claimed 9990 s after its unlock: the streak goes on.
                UnbiasedTime.Offset += TimeSpan.FromSeconds(day == 0 ? 86400 + 9990 : 86400);
                game.Do("wait 2.1");
            }
            // More than 10000 s past the unlock: the streak starts again on day 1.
            UnbiasedTime.Offset += TimeSpan.FromSeconds(10001);
            Press("BonusClose", "BonusButton");
            int money = Money;
            Press("Day5");
            // Day5 pays nothing after the reset, and Day1 pays the first day's 200.
            Assert.Equal(money, Money);
            Press("Day1");
            Assert.Equal(money + 200, Money);
        }

        [Fact]
        public void WheelTurnsAfterTheVideoAndGivesThePrize()
        {
            Press("StoreToggler", "FortuneTab");
            int videos = Ads.VideosShown;
            Press("Spin");
            game.Do("wait 0.2");
            // Spin first shows a video, then turns the wheel.
            Assert.Equal(videos + 1, Ads.VideosShown);
            // An end angle over 720 means at least two full turns.
            Assert.True(Game.Find<EasyTween>("Wheel").animationParts.RotationPropetiesAnim.EndRot.z > 720);
            game.Do("wait 7");
            // The prize notice is not yet shown at 7 seconds but is by 7.5.
            Assert.False(Shown("PrizeNotif"));
            game.Do("wait 0.5");
            // The first spin's sectors (money, XP, styling) all win.
            Assert.StartsWith("You win", Text("PrizeText"));
            Press("PrizeOk");
            Assert.False(Shown("PrizeNotif"));
            // The prize goes into the list of last prizes as its first icon.
            Assert.True(Shown("LastPrizes/Prize1/Icon"));
            Assert.False(Shown("LastPrizes/Prize2/Icon"));
            Assert.Empty(Debug.Errors);
        }

        /// <summary>The wheel's prize lists, one letter a sector: Auto, Money, XP, Booster, Nothing, Styling, Tuning.</summary>
        static readonly string[] PrizeLists = { "MXSMXTNMSBXMST", "TXSMTMNXXMSBNTMMSXNMX", "MXTBSMAX" };

        [Fact]
        public void WheelTakesItsPrizeListBySpinCount()
        {
            Press("StoreToggler", "FortuneTab");
            EasyTween wheel = Game.Find<EasyTween>("Wheel");
            // A fixed seed makes the spins and the money amount the same on every run.
            UnityEngine.Random.InitState(1);
            string won = "";
            int paid = 0;
            for (int spin = 1; spin <= 25; spin++)
            {
                int before = Money;
                Press("Spin");
                game.Do("wait 7.6");
                // Only the end angle within one turn matters.
                float angle = wheel.animationParts.RotationPropetiesAnim.EndRot.z % 360f;
                // Dividing by 51.5 and rounding picks a letter. For example, 103 degrees gives 2,
                // the third letter, and an angle just under 360 rounds to 7, the last letter.
                won += "TAMXBNST"[Mathf.RoundToInt(angle / 51.5f)];
                // The money gained is recorded on the spin that first landed on M.
                if (spin == 1 + won.IndexOf('M'))
                    paid = Money - before;
            }
            // List 0's money prize is Random.Range(600, 301); with this seed the first is below 600.
            Assert.InRange(paid, 302, 599);
            // Spins 1-4 walk list 0 from one of its first 3 sectors, 5-19 list 1 from one of its
            // first 6, 20-24 list 2 from one of its first 3; spin 25 reads list 0 at list 2's place.
            Assert.Contains(won.Substring(0, 4), PrizeLists[0].Substring(0, 6));
            Assert.Contains(won.Substring(4, 15), PrizeLists[1].Substring(0, 20));
            // The position where spins 20-24 match list 2 must be 0, 1 or 2.
            int start = PrizeLists[2].IndexOf(won.Substring(19, 5), StringComparison.Ordinal);
            Assert.InRange(start, 0, 2);
            // Spin 25 is checked against list 0 at the place list 2 would have reached.
            Assert.Equal(PrizeLists[0][start + 4], won[24]);
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void StorePacksAdsAndLinksPay()
        {
            UM_InAppPurchaseManager.TestPurchasesPaid = true;
            // Two presses of Money5000 add 5000 only once: 1000 + 5000 = 6000.
            Press("StoreToggler", "Money5000", "Money5000");
            game.Do("wait 0.1");
            Assert.Equal(6000, Money);
            Press("XPTab", "Boost2");
            game.Do("wait 1.1");
            // Boost2 shows a timer of just under two hours.
            Assert.StartsWith("01:59:", Text("BoostTimer"));
            Press("AdsBooster");
            // AdsBooster turns ads off in the profile.
            Assert.False(GameManager.Access.Player.DoUseAds());
            Press("FreeTab", "WatchAd", "FollowFB", "FollowFB");
            // WatchAd and the two FollowFB taps pay 600 between them.
            Assert.Equal(6600, Money);
            Assert.Contains("https://www.facebook.com/samplestudio", Application.OpenedUrls);
            Press("XPTab", "FreeTab");
            // After a tab switch the FollowFB button is hidden.
            Assert.False(Shown("FollowFB"));

            Press("StoreToggler", "SpecialOfferButton");
            game.Do("wait 0.1");
            // The offer's amount is read from its text with the leading plus removed.
            int offered = int.Parse(Text("OfferMoney").TrimStart('+'));
            Press("OfferGet");
            game.Do("wait 0.1");
            // The paid offer adds its amount and closes the offer window.
            Assert.Equal(6600 + offered, Money);
            Assert.False(Shown("SpecialOffer"));
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void UnpaidPurchasesGiveNothingThenOrLater()
        {
            Press("StoreToggler", "Money5000", "Money5000", "XPTab", "Boost5", "SpecialOfferButton", "OfferGet");
            game.Do("wait 0.5");
            // Each purchase is requested from the client in order, but none is paid.
            Assert.Equal(new[] { "5000money", "5xpboost", "specialoffer" }, UM_InAppPurchaseManager.Client.Requested);
            Assert.Equal(1000, Money);
            Assert.False(GameManager.Access.Player.DoBoostActive());
            // The offer window stays open when the offer is not paid.
            Assert.True(Shown("SpecialOffer"));

            UM_InAppPurchaseManager.TestPurchasesPaid = true;
            Press("MoneyTab", "Money5000");
            game.Do("wait 0.1");
            // Once purchases are paid, a new request pays its pack.
            Assert.Equal(6000, Money);
        }

        [Fact]
        public void RateWindowPaysOnceAndSendsByStars()
        {
            Press("StoreToggler", "FreeTab", "RateUs", "Star3");
            // Three stars pay 300 once, and the stars up to the third turn yellow.
            Assert.Equal(1300, Money);
            Assert.Equal(Color.yellow, Game.Find<Image>("Star3").color);
            Assert.NotEqual(Color.yellow, Game.Find<Image>("Star4").color);
            // A three-star rating is sent as mail.
            Assert.StartsWith("Mail to contact@studio.example", UM_ShareUtility.Sent.Last());
            Press("Star5");
            // Five stars pay nothing more, save 5 under Rated, and open the app's store page.
            Assert.Equal(1300, Money);
            Assert.Equal(5, PlayerPrefs.GetInt("Rated"));
            Assert.EndsWith("com.example.ctt", AndroidNativeUtility.OpenedPages.Last());
            Press("RateClose", "XPTab", "FreeTab");
            // After rating, the RateUs button is hidden.
            Assert.False(Shown("RateUs"));
        }

        [Fact]
        public void ShareSendsTheScreenshotAndPaysAtMostOncePerFiveMinutes()
        {
            Press("ShareButton", "UniversalShare");
            // The canvas is hidden and the share logo shown while the screenshot is taken, then
            // both are restored 0.1 seconds later.
            Assert.False(Game.Find<Canvas>("Canvas").enabled);
            Assert.True(Shown("ShareLogo"));
            game.Do("wait 0.1");
            Assert.True(Game.Find<Canvas>("Canvas").enabled);
            Assert.False(Shown("ShareLogo"));
            Assert.StartsWith("Media: ", UM_ShareUtility.Sent.Last());
            Assert.Contains(" http://studio.example/", UM_ShareUtility.Sent.Last());
            Press("TwitterShare");
            game.Do("wait 0.1");
            // The first share pays 500.
            Assert.Equal(1500, Money);
            UnbiasedTime.Offset = TimeSpan.FromMinutes(4);
            game.Restart();
            game.Start();
            Press("ShareButton", "FBShare");
            game.Do("wait 0.1");
            // Four minutes on the clock is inside the five-minute gap, so nothing is paid.
            Assert.Equal(1500, Money);
            UnbiasedTime.Offset = TimeSpan.FromMinutes(6);
            game.Restart();
            game.Start();
            Press("ShareButton", "FBShare");
            game.Do("wait 0.1");
            // Six minutes is past the gap, so the share pays again: 1500 + 500 = 2000.
            Assert.Equal(2000, Money);
        }

        [Fact]
        public void SettingsAreSavedAppliedAndResetAllStartsOver()
        {
            Press("SettingsToggle");
            Assert.True(Game.Find<Toggle>("Smoke").isOn);
            Assert.True(Game.Find<Toggle>("English").isOn);
            Press("Smoke", "Flares");
            game.Do("tap SteerSens set_value 1.5");
            Press("SettingsClose");
            RCC_Settings.Options saved = RCC_Settings.Instance.GameSettings;
            // Closing the window copies the choices into RCC_Settings.
            Assert.False(saved.Smoke);
            Assert.Equal(1.5f, saved.ControlSens);
            Garage garage = GameObject.FindGameObjectWithTag("Garage").GetComponent<Garage>();
            // The Flares tap turned off the light system of the garage car.
            Assert.False(garage.CurrentVehicle.GetComponentInChildren<LightSystem>(true).gameObject.activeSelf);
            // The options are also saved as JSON under RCC_Settings.PrefsKey.
            Assert.Contains("\"Smoke\":false", PlayerPrefs.GetString(RCC_Settings.PrefsKey));
            Assert.Empty(Debug.Errors);

            // Tutorial is registered only once, since an earlier test may have registered it
            // already.
            if (!Engine.HasScene("Tutorial"))
                Engine.RegisterScene("Tutorial", () => { });
            GameManager.Access.Player.AddMoney(500);
            Press("SettingsToggle", "ResetAll");
            Assert.Equal(new[] { "Yes", "No" }, MNPopup.Top.Buttons);
            // Only Yes on the confirmation popup resets.
            MNPopup.Top.Press("Yes");
            game.Do("wait 0.2");
            Assert.Equal("Tutorial", game.Scene);
            // The reset loads the tutorial, puts money back at 1000 (dropping the 500 added) and
            // counts launches from 1.
            Assert.Equal(1000, Money);
            Assert.Equal(1, GameManager.Access.Player.totalLaunches);
        }

        [Fact]
        public void SettingsAreReadBackOnTheNextLaunch()
        {
            Press("SettingsToggle", "Bloom", "Shadows", "ABS", "Russian");
            game.Do("tap CamType set_value 2\ntap DriftType set_value 2\ntap AntialiasingType set_value 3");
            Press("SettingsClose");
            // A new launch starts in the default language until the saved one is loaded.
            LanguageManager.Instance.ChangeLanguage("en");
            game.Restart();
            game.Start();
            Settings settings = Manager.settings;
            Assert.True(settings.BloomT.isOn);
            Assert.False(settings.ShadowsT.isOn);
            Assert.False(settings.ABST.isOn);
            // The second language toggle is Russian.
            Assert.True(settings.langGroup[1].isOn);
            // The labels come from the Russian culture loaded at start.
            Assert.Equal("Настройки", Text("SettingsLabel"));
            Assert.Equal("Выбрать", Text("Choose/Label"));
            Assert.Equal(new[] { 2f, 2f, 3f }, new[] { settings.CamType.value, settings.DriftType.value, settings.AntialiasingType.value });
            // Antialiasing choice 3 gives 8 samples.
            Assert.Equal(8, QualitySettings.antiAliasing);
            Assert.True(settings.effects.GetSetting<Bloom>().active);
            // The shadows choice is applied to the scene light at start.
            Assert.Equal(LightShadows.None, GameObject.FindGameObjectWithTag("Light").GetComponent<Light>().shadows);
        }

        [Fact]
        public void InitTakesTheSavedLanguageThenTheSystemOne()
        {
            // A saved language wins over the system one.
            Assert.Equal("en", Language(SystemLanguage.Russian, "English"));
            Assert.Equal("ru", Language(SystemLanguage.English, "Russian"));
            // With nothing saved, a Russian system gives ru, and any other system checked gives
            // en.
            Assert.Equal("ru", Language(SystemLanguage.Russian, null));
            Assert.Equal("en", Language(SystemLanguage.Ukrainian, null));
            Assert.Equal("en", Language(SystemLanguage.Unknown, null));
        }

        static string Language(SystemLanguage system, string saved)
        {
            // Each call starts its own game so Start reads the saved and system languages afresh.
            Game g = new Game();
            PlayerPrefs.SetString("Tutorial", "1");
            if (saved != null)
                PlayerPrefs.SetString("GameLanguage", saved);
            Application.systemLanguage = system;
            g.Start();
            string code = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
            // ru maps to toggle 1 and every other code to toggle 0.
            Assert.True(Manager.settings.langGroup[code == "ru" ? 1 : 0].isOn);
            return code;
        }

        [Fact]
        public void EffectsCheckCountsMoreThan256BlackPixels()
        {
            Press("SettingsToggle", "Bloom", "SSAO", "SettingsClose");
            game.Do("wait 1");
            Settings settings = Manager.settings;
            for (int i = 0; i < 256; i++)
                Screen.SetPixel(i, 0, Color.black);
            Manager.CheckEffectsIsWorking();
            game.Do("wait 0.1");
            Assert.True(settings.BloomT.isOn);
            game.Do("blackscreen");
            Press("SettingsToggle", "MotionBlur", "SettingsClose");
            // Bloom is still on right after the window closes: the check turns it off later.
            Assert.True(settings.effects.GetSetting<Bloom>().active);
            game.Do("wait 1");
            // After the all-black screen, the check turns off Bloom and SSAO in the toggle, the
            // effects and the saved settings.
            Assert.False(settings.BloomT.isOn);
            Assert.False(settings.effects.GetSetting<Bloom>().active);
            Assert.False(settings.effects.GetSetting<AmbientOcclusion>().active);
            Assert.False(RCC_Settings.Instance.GameSettings.Bloom);
        }

        [Fact]
        public void MusicFadesInSwitchesOffAndChangesToRacePlaylist()
        {
            AudioManager audio = AudioManager.Access;
            game.Do("wait 3.5");
            Assert.Contains(audio.player.clip, audio.GarageClips);
            Assert.True(audio.player.isPlaying);
            // Within 3.5 seconds the garage music has faded in to 0.3.
            Assert.Equal(0.3f, audio.player.volume, 3);
            Press("SettingsToggle", "Music");
            game.Do("wait 0.5");
            // Switching music off fades the volume to 0, and switching it back fades it to 0.3.
            Assert.Equal(0f, audio.player.volume);
            Press("Music");
            game.Do("wait 0.5");
            Assert.Equal(0.3f, audio.player.volume, 3);
            audio.PlayRaceTrack();
            game.Do("wait 7");
            // PlayRaceTrack moves to the race playlist within seven seconds at the same volume.
            Assert.Contains(audio.player.clip, audio.RaceClips);
            Assert.Equal(0.3f, audio.player.volume, 3);

            AudioSource car = Kit.Add<AudioSource>("CarSound");
            audio.TogglePauseSounds(true);
            Assert.True(car.mute);
            // Pausing mutes other sources such as the car sound but leaves the music player
            // unmuted.
            Assert.False(audio.player.mute);
            audio.TogglePauseSounds(false);
            Assert.False(car.mute);
        }
    }
}
