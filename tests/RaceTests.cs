/*
 * Runs whole races from a track scene started by Race.Start and reads their outcome from the
 * finish panel. It also checks the profile's money, experience and rating, and the best results
 * saved in ObscuredPrefs. Helpers find UI objects by path and set LevelManager.time before a
 * finish trigger, so results are exact figures. Several tests pass the same Game back into
 * Race.Start to race again. That carries the profile and saved bests forward, so a second race
 * meets the first race's best and money.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Modes = GameSessionSettings.GameModes;
using Training = GameSessionSettings.TrainingModes;

namespace Tests
{
    /// <summary>
    /// The race from a track scene with a session (target 30, prizes 1000 and 200): each mode set
    /// up and run through the race screen, and the rules of LevelManager's finish.
    /// </summary>
    public class RaceTests : ErrorFreeTests
    {
        /// <summary>
        /// A fresh profile holds 1000, so the sums below start there: a 1000 win shows as 2000.
        /// </summary>
        static int Money
        {
            get { return GameManager.Access.Player.GetMoney(); }
        }

        static string Shown(string name)
        {
            return Game.Find<Text>("GameUI/FinishPanel/" + name).text;
        }

        /// <summary>
        /// Rows are children named Row0, Row1 and so on under the finish panel, with row 0 at the
        /// top.
        /// </summary>
        static string Row(int i, string part)
        {
            return Shown("Row" + i + "/" + part);
        }

        static bool WinnerMark(int row)
        {
            // A row counts as marked when its Winner child is active.
            return Host.FindActive("GameUI/FinishPanel/Row" + row + "/Winner") != null;
        }

        static bool Finished
        {
            // The panel is found by its bare name and counts only while it is active.
            get { return Host.FindActive("FinishPanel") != null; }
        }

        /// <summary>The level's clock at a time as the car crosses the finish line.</summary>
        static void Cross(Game game, string car, float time)
        {
            // The clock is set just before the trigger, so the finish records this exact time and
            // not the time the scene has run.
            Race.Level.time = time;
            game.Do("trigger Finish " + car);
        }

        [Theory]
        [InlineData(Modes.Time, Training.Basic, 1)]
        [InlineData(Modes.Time, Training.withGhostBot, 2)]
        [InlineData(Modes.Duel, Training.Basic, 2)]
        [InlineData(Modes.Drag, Training.Basic, 2)]
        [InlineData(Modes.Bet, Training.Basic, 2)]
        [InlineData(Modes.Gymkhana, Training.Basic, 1)]
        [InlineData(Modes.Drift, Training.Basic, 1)]
        [InlineData(Modes.Circle, Training.Basic, 4)]
        [InlineData(Modes.Chase, Training.Basic, 2)]
        public void EachModeSpawnsItsCarsWithControlsCameraAndTimeOfDay(Modes mode, Training training, int racers)
        {
            // A fresh profile races with the on-screen buttons.
            Game game = Race.Start(mode, s =>
            {
                s.TrainingMode = training;
                s.TimeOfDay = 2;
            });
            LevelManager level = Race.Level;
            // The counts per case: Time alone has 1 racer, Time with a ghost bot has 2, Circle has
            // 4, and the other modes have 2.
            Assert.Equal(racers, level.Racers.Count);
            // Bet has no car of the player's own. Every other mode has exactly one Player-tagged
            // car that drives without an external controller.
            Assert.Equal(mode == Modes.Bet ? 0 : 1, level.Racers.Count(r => r.CompareTag("Player") && !r.carController.externalController));
            // Every racer apart from the player's is a Bot-tagged bot driven through an external
            // controller.
            Assert.Equal(racers - (mode == Modes.Bet ? 0 : 1), level.Racers.Count(r => r.isBot && r.CompareTag("Bot") && r.carController.externalController));
            // Rivals are MakeBot's: strength rating 1 + difficulty 0 gives 1.1 times the engine.
            if (mode == Modes.Duel || mode == Modes.Circle)
                Assert.All(level.Racers.Skip(1), bot => Assert.Equal(2200.0, bot.carController.engineTorque, 2));
            if (training == Training.withGhostBot)
                Assert.Equal(11, level.Racers[0].gameObject.layer);

            GameUI ui = UnityEngine.Object.FindObjectOfType<GameUI>();
            // Drag and Bet hide the on-screen controls. Drag shows the RPM panel and Bet shows the
            // betting UI instead.
            Assert.Equal(mode != Modes.Drag && mode != Modes.Bet, ui.controller.gameObject.activeSelf);
            Assert.Equal(mode == Modes.Drag, Host.FindActive("RpmPanel") != null);
            Assert.Equal(mode == Modes.Bet, Host.FindActive("BetUI") != null);
            // TimeOfDay 2, set in the setup, gives the tagged light an intensity of 0.2.
            Assert.Equal(0.2f, GameObject.FindGameObjectWithTag("Light").GetComponent<Light>().intensity);
            // With no player car in Bet, the watched car is the second racer.
            CarGameManager watched = mode == Modes.Bet ? level.Racers[1] : level.Racers.Single(r => r.CompareTag("Player"));
            Vector3 camera = Camera.main.transform.position;
            // The watched car is taken to be whichever racer is nearest to the main camera.
            Assert.Same(watched, level.Racers.OrderBy(r => Vector3.Distance(r.transform.position, camera)).First());
            if (mode == Modes.Drag)
            {
                // The RPM panel shows the player's engine: the gear and the needle follow its speed.
                RCC_CarControllerV3 car = watched.carController;
                RpmPanel rpm = ui.rpmPanel;
                Assert.Same(car, rpm.vehicle);
                car.speed = 20;
                // The short wait lets the panel read the new speed before the gear and needle are
                // checked.
                game.Do("wait 0.1");
                float needle = rpm.Needle.fillAmount;
                Assert.Equal("1", rpm.Gear.text);
                car.speed = 100;
                game.Do("wait 0.1");
                // At 100 the gear rises above 1 and the needle moves from its value at 20.
                Assert.True(int.Parse(rpm.Gear.text) > 1 && rpm.Needle.fillAmount != needle);
            }
        }

        [Fact]
        public void TimeRaceIsFinishedPaidAndItsBestShownTheNextTime()
        {
            Game game = Race.Start(Modes.Time);
            // Two seconds pass between the start and the finish, so the result is 2, well under
            // the target of 30.
            game.Do("tap StartButton OnPointerClick\nwait 2");
            Assert.False(Finished);
            game.Do("trigger Finish Racer1");
            Assert.StartsWith("You win", Shown("Title"));
            Assert.Equal(new[] { "You", "2", "Target", "30" }, new[] { Row(0, "Name"), Row(0, "Result"), Row(1, "Name"), Row(1, "Result") });
            Assert.Equal("+1000", Shown("Money"));
            // 1000 + 1000 prize = 2000.
            Assert.Equal(2000, Money);
            // The 200 XP prize at the ads-on 1.5 multiplier gives 300.
            Assert.Equal(300, GameManager.Access.Player.GetExperience());
            // The best is saved under saveName, the track plus the mode in brackets.
            Assert.Equal(2f, ObscuredPrefs.GetFloat("Desert_1[Time]", -1f));

            game.Do("tap GarageButton OnPointerClick");
            Assert.Equal("Garage", game.Scene);
            // Leaving for the garage neither pays again nor takes anything.
            Assert.Equal(2000, Money);

            // Passing the same game keeps the profile and the saved best of 2.
            Race.Start(Modes.Time, null, game);
            game.Do("tap StartButton OnPointerClick\nwait 3\ntrigger Finish Racer1");
            // The saved best is shown above the new 3. Since 3 does not beat 2, the race pays a
            // loser's fifth: 1000 / 5 = 200, giving 2200.
            Assert.Equal(new[] { "Your best", "2", "You", "3" }, new[] { Row(0, "Name"), Row(0, "Result"), Row(1, "Name"), Row(1, "Result") });
            Assert.Equal(2200, Money);
        }

        [Fact]
        public void BetSwitchesTheWatchedCarTakesTheStakeAndPaysDoubleOnAWin()
        {
            Game game = Race.Start(Modes.Bet);
            // Bet has no start panel: the race runs once the stake is placed.
            Assert.Null(Host.FindActive("StartPanel"));
            LevelManager level = Race.Level;
            // The watched car starts at the second; both ends wrap round.
            game.Do("tap NextCar OnPointerClick\ntap PrevCar OnPointerClick\ntap NextCar OnPointerClick\ntap Bet500 OnPointerClick");
            // The 500 stake is taken at once: 1000 - 500.
            Assert.Equal(500, Money);
            // Next wraps from the second car to the first, Prev wraps back to the second, and Next
            // goes to the first again. So the stake rides on Racers[0], which is retagged
            // BetPlayer.
            Assert.True(level.Racers[0].CompareTag("BetPlayer"));
            Assert.Null(Host.FindActive("BetUI"));
            game.Do("wait 1\ntrigger Finish Racer1");
            Assert.Equal("You", Row(0, "Name"));
            Assert.Equal("+1000", Shown("Money"));
            // A win pays double the stake: 500 + 1000 = 1500.
            Assert.Equal(1500, Money);
        }

        [Fact]
        public void ChaseSpawnsPoliceAwayFromThePlayerAndStopsThemWhenHealthRunsOut()
        {
            Game game = Race.Start(Modes.Chase);
            CarGameManager player = Race.Level.Racers[0];
            // Police join while the race runs. Sixteen seconds is enough for both to appear.
            game.Do("tap StartButton OnPointerClick\nwait 16");
            CarGameManager[] police = Race.Level.Racers.Skip(1).ToArray();
            Assert.Equal(2, police.Length);
            // Each police car spawns more than 50 units from the player and is driven and
            // controllable.
            Assert.All(police, p => Assert.True(Vector3.Distance(p.transform.position, player.transform.position) > 50 && p.carController.canControl && p.carController.externalController));

            game.Do("trigger Racer1 PoliceCar(Clone)\ntrigger Racer1 PoliceCar(Clone)\ntrigger Racer1 PoliceCar(Clone)\nwait 0.1");
            // Three hits leave a quarter of the health bar, so each hit takes a quarter.
            Assert.Equal(0.25f, Game.Find<Image>("Health").fillAmount, 3);
            Assert.False(Finished);
            // The fourth hit empties the bar, which ends the chase and takes control from every
            // police car.
            game.Do("trigger Racer1 PoliceCar(Clone)");
            Assert.True(Finished);
            Assert.All(police, p => Assert.False(p.carController.canControl));
            // The chase lasted 16 + 0.1 seconds of waiting.
            Assert.Equal(new[] { "You", "16.1" }, new[] { Row(1, "Name"), Row(1, "Result") });
            // No police come after the end.
            game.Do("wait 30");
            // The count stays at 3: the player plus the two police cars.
            Assert.Equal(3, Race.Level.Racers.Count);
        }

        [Fact]
        public void SettingsChangedInARaceReachTheRace()
        {
            Game game = Race.Start(Modes.Duel);
            LevelManager level = Race.Level;
            game.Do("tap StartButton OnPointerClick\ntap SettingsToggle OnPointerClick");
            // The window shows the control type in force.
            Assert.True(Game.Find<Toggle>("Control1").isOn);
            game.Do("tap Handbrake OnPointerClick\ntap SettingsClose OnPointerClick\ntap SettingsToggle OnPointerClick");
            // The handbrake toggle reaches the car after the window is closed.
            Assert.True(level.Racers[0].carController.handbrakeAsBrake);
            game.Do("tap Flares OnPointerClick\ntap Shadows OnPointerClick\ntap Sounds OnPointerClick");
            // Flares, shadows and sounds apply at once, with the window still open.
            Assert.All(level.Racers, r => Assert.False(r.carController.ls.gameObject.activeSelf));
            Assert.Equal(LightShadows.None, GameObject.FindGameObjectWithTag("Light").GetComponent<Light>().shadows);
            Assert.All(level.Racers, r => Assert.Equal(0f, r.carController.maxCrashSoundVolume));

            // Controls, view, instructors and slow motion reach the race as the window closes.
            game.Do("tap Control2 OnPointerClick\ntap Inverse OnPointerClick\ntap Instructor OnPointerClick\ntap Slomo OnPointerClick\ntap CamType set_value 1");
            // The instructor's collider is still enabled while the window is open.
            Assert.True(UnityEngine.Object.FindObjectOfType<Instructor>()._collider.enabled);
            game.Do("tap SettingsClose OnPointerClick");
            GameUI ui = UnityEngine.Object.FindObjectOfType<GameUI>();
            Assert.True(ui.Tilt.enabled);
            Assert.False(ui.SteerButtons.gameObject.activeSelf);
            Assert.Equal(0.5f, ui.Pedals.anchorMax.x);
            // Closing the window turns the collider off.
            Assert.False(UnityEngine.Object.FindObjectOfType<Instructor>()._collider.enabled);
            // The Slomo tap turned slow motion off for the zone.
            Assert.False(UnityEngine.Object.FindObjectOfType<SlomoZone>().useSlomo);
            Assert.All(level.Racers, r => Assert.False(r.carController.ls.Flares[0].activeSelf));
            Assert.Null(Host.FindActive("SettingsWindow"));

            // A Bet race has no player's car: changed controls apply no car there, and the rest runs.
            Race.Start(Modes.Bet, null, game);
            // With no player car in Bet, the Control1 change touches no car. The Slomo tap still
            // turns slow motion back on.
            game.Do("tap SettingsToggle OnPointerClick\ntap Control1 OnPointerClick\ntap Slomo OnPointerClick\ntap SettingsClose OnPointerClick");
            Assert.True(UnityEngine.Object.FindObjectOfType<SlomoZone>().useSlomo);
        }

        [Fact]
        public void PrizesScaleWithDifficultyAndALoserGetsAFifth()
        {
            // 1010 * 1.15 is no multiple of 5: floored to tens, as the track card shows; 200 * 1.15 = 230 is kept.
            Game game = Race.Start(Modes.Time, s =>
            {
                // Difficulty 1 scales prizes by 1.15.
                s.Difficult = 1;
                s.MoneyPrize = 1010;
            });
            game.Do("tap StartButton OnPointerClick");
            Cross(game, "Racer1", 10);
            Assert.Equal(new[] { "+1160", "+230" }, new[] { Shown("Money"), Shown("XP") });
            // 1000 + 1160 = 2160.
            Assert.Equal(2160, Money);

            // 210 * 1.25 = 262.5 is shown as +260; a loss pays its fifth.
            Race.Start(Modes.Time, s =>
            {
                // Difficulty 2 scales prizes by 1.25.
                s.Difficult = 2;
                s.MoneyPrize = 210;
            }, game);
            game.Do("tap StartButton OnPointerClick");
            // 31 is over the target of 30, so the race is lost.
            Cross(game, "Racer1", 31);
            // The loss shows +52 and +50, a fifth of the 260 and 250 a win would show.
            Assert.Equal(new[] { "+52", "+50" }, new[] { Shown("Money"), Shown("XP") });
            // 2160 + 52 = 2212.
            Assert.Equal(2212, Money);
        }

        [Fact]
        public void TimeIsWonOnlyStrictlyUnderTheShownFigure()
        {
            Game game = Race.Start(Modes.Time);
            game.Do("tap StartButton OnPointerClick");
            // Equal to the target is not under it, so nothing is saved and the best stays -1.
            Cross(game, "Racer1", 30);
            Assert.StartsWith("No luck", Shown("Title"));
            Assert.Equal(-1f, ObscuredPrefs.GetFloat("Desert_1[Time]", -1f));

            Race.Start(Modes.Time, null, game);
            game.Do("tap StartButton OnPointerClick");
            Cross(game, "Racer1", 29.99f);
            Assert.StartsWith("You win", Shown("Title"));
            // The winning time is saved as the new best.
            Assert.Equal(29.99f, ObscuredPrefs.GetFloat("Desert_1[Time]", -1f));

            Race.Start(Modes.Time, null, game);
            game.Do("tap StartButton OnPointerClick");
            // Matching the saved 29.99 is not strictly under it, so the race is lost against the
            // player's own best.
            Cross(game, "Racer1", 29.99f);
            Assert.StartsWith("No luck", Shown("Title"));
            Assert.Equal("Your best", Row(0, "Name"));
        }

        [Fact]
        public void DuelTieIsWonAndRatingRisesByLessThanALossTakes()
        {
            Game game = Race.Start(Modes.Duel);
            game.Do("tap StartButton OnPointerClick");
            Cross(game, "Racer2", 10);
            // A bot crossing first does not end the race: the race ends on the player's finish.
            Assert.False(Finished);
            Cross(game, "Racer1", 10);
            Assert.StartsWith("You win", Shown("Title"));
            Assert.Equal(new[] { true, false }, new[] { WinnerMark(0), WinnerMark(1) });
            // A win raises a rating of 1 to 1.05.
            Assert.Equal(1.05f, GameManager.Access.Player.GetRating(), 4);

            Race.Start(Modes.Duel, null, game);
            game.Do("tap StartButton OnPointerClick");
            Cross(game, "Racer2", 9.99f);
            Cross(game, "Racer1", 10);
            Assert.StartsWith("No luck", Shown("Title"));
            // The bot's faster 9.99 is shown on its row.
            Assert.Equal("9.99", Row(1, "Result"));
            Assert.Equal(new[] { false, true }, new[] { WinnerMark(0), WinnerMark(1) });
            // The loss takes 0.10: 1.05 goes to 0.95.
            Assert.Equal(0.95f, GameManager.Access.Player.GetRating(), 4);
        }

        [Fact]
        public void DriftBonusIsTheCounterTimesTenCappedAt100()
        {
            Game game = Race.Start(Modes.Drift);
            game.Do("tap StartButton OnPointerClick");
            // The counter is set directly. A result of 1500 means 15 times 100.
            Race.Level.Racers[0].carController.driftCounter = 15;
            game.Do("trigger Finish Racer1");
            // 15 times 10 is 150, capped to 100.
            Assert.Equal(new[] { "1500", "+100" }, new[] { Row(0, "Result"), Shown("DriftBonus") });
            // 1000 + 1000 prize + 100 bonus = 2100.
            Assert.Equal(2100, Money);

            Race.Start(Modes.Drift, null, game);
            game.Do("tap StartButton OnPointerClick");
            Race.Level.Racers[0].carController.driftCounter = 7.8f;
            game.Do("trigger Finish Racer1");
            // 780 does not beat the best of 1500, so it is a loss.
            Assert.Equal(new[] { "Your best", "1500", "780", "+78" }, new[] { Row(0, "Name"), Row(0, "Result"), Row(1, "Result"), Shown("DriftBonus") });
            // The loser's fifth, 200, plus a 78 bonus: 2100 + 278 = 2378.
            Assert.Equal(2378, Money);

            // Points come from steering at speed: a race of it beats a target of 5000.
            Race.Start(Modes.Drift, s => s.targetResult = 5000, game);
            // Holding gas and right steering for 60 seconds earns the points with no counter set
            // by hand.
            game.Do("tap StartButton OnPointerClick\ntap Gas OnPointerDown\ntap Right OnPointerDown\nwait 60");
            Assert.StartsWith("You win", Shown("Title"));
            Assert.Equal("You", Row(0, "Name"));
        }

        [Fact]
        public void LostBetPaysNothing()
        {
            Game game = Race.Start(Modes.Bet);
            // Without Next or Prev the stake stays on the second car. That car finishes after
            // Racer1, so the bet is lost.
            game.Do("tap Bet500 OnPointerClick\nwait 1\ntrigger Finish Racer1\ntrigger Finish Racer2");
            Assert.StartsWith("No luck", Shown("Title"));
            Assert.Equal(new[] { "Racer 1", "You" }, new[] { Row(0, "Name"), Row(1, "Name") });
            Assert.Equal("+0", Shown("Money"));
            // The 500 stake stays taken and nothing is paid back.
            Assert.Equal(500, Money);
        }

        [Fact]
        public void GymkhanaPointsDrainAndAFoulCountsOncePerTwoSeconds()
        {
            Game game = Race.Start(Modes.Gymkhana, s => s.targetResult = 100);
            GameObject cone = Kit.Obj("Cone");
            cone.AddComponent<Rigidbody>();
            cone.AddComponent<BoxCollider>();
            // A cone with a collider, a rigidbody and StreetCone is what the Cone triggers hit.
            cone.AddComponent<StreetCone>();
            LevelManager level = Race.Level;
            // In Gymkhana the level's time holds the points, starting at 250.
            Assert.Equal(250f, level.time);
            // Fouls count from 2 s of scene time on. Points drain 10 a second, shown whole.
            game.Do("tap StartButton OnPointerClick\nwait 1");
            float points = level.time;
            Assert.Equal(240f, points, 2);
            Assert.Equal("240", Game.Find<Text>("ResultText").text);
            game.Do("trigger Racer1 Cone");
            // A foul takes 10 points and shows -10.
            Assert.Equal(points - 10, level.time);
            Assert.Equal("-10", Game.Find<Text>("Foul").text);
            game.Do("trigger Racer1 Cone");
            // A second foul at once is ignored.
            Assert.Equal(points - 10, level.time);
            // Setting the points high keeps the drain during the next wait from ending the race.
            level.time = 1000;
            // After 2.1 seconds a new foul counts again.
            game.Do("wait 2.1");
            points = level.time;
            game.Do("trigger Racer1 Cone");
            Assert.Equal(points - 10, level.time);

            // Under 1 point left ends the race; 0.83 scores 1.
            level.time = 3;
            // With 3 points draining 10 a second, one second drops the total below 1.
            game.Do("wait 1");
            Assert.True(Finished);
            Assert.Equal(new[] { "You", "1" }, new[] { Row(1, "Name"), Row(1, "Result") });
        }

        [Fact]
        public void PlayersFinishEndsTheRaceAndLaterFinishersTimesAreSent()
        {
            Game game = Race.Start(Modes.Circle);
            game.Do("tap StartButton OnPointerClick\nwait 2\ntrigger Finish Racer1");
            Assert.True(Finished);
            // The bots still on the track hold the race's time: a tie, won.
            Assert.StartsWith("You win", Shown("Title"));
            // The player finishes at 2 while the bots are still racing, so every row shows 2 and
            // the tie counts as a win.
            Assert.Equal(new[] { "2", "2", "2", "2" }, Enumerable.Range(0, 4).Select(i => Row(i, "Result")));
            // Circle shows no ghost option.
            Assert.Null(Host.FindActive("KeepGhost"));
            // Later finishers' times go to their own rows; the player's car counts once.
            game.Do("wait 1\ntrigger Finish Racer4\nwait 1\ntrigger Finish Racer1\ntrigger Finish Racer2\nwait 1\ntrigger Finish Racer3");
            // Racer4 is shown at 3, Racer2 at 4 and Racer3 at 5. The player's second trigger
            // leaves row 0 at 2.
            Assert.Equal(new[] { "2", "4", "5", "3" }, Enumerable.Range(0, 4).Select(i => Row(i, "Result")));

            // In Time the rows are You and the target: a ghost bot finishing later changes neither.
            Race.Start(Modes.Time, s => s.TrainingMode = Training.withGhostBot, game);
            game.Do("tap StartButton OnPointerClick");
            Cross(game, "Racer2", 31);
            Cross(game, "Racer1", 32);
            // After a lost Time race the target row is above the player's row.
            Assert.Equal(new[] { "Target", "30", "You", "31" }, new[] { Row(0, "Name"), Row(0, "Result"), Row(1, "Name"), Row(1, "Result") });
        }
    }
}
