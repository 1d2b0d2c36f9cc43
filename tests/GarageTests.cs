/*
 * Drives the garage through a fresh Game for each test. Taps and waits go in as host command lines
 * through Game.Do. The tests then read widgets by path with Read and Shown, and check the cars,
 * the player's money, XP and rating, and the tuning and styling parts directly. Launch restarts
 * the engine on the same PlayerPrefs file, so a test that calls it mid-way is checking what was
 * saved. Several tests first set prices, steps or money by hand, and their expected price strings
 * are worked out from those numbers.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static VehicleUtility;

namespace Tests
{
    /// <summary>The garage's cars: browse, buy, choose, tune, style, paint and Back (jobs 2-9), and their rules.</summary>
    public class GarageTests
    {
        /// <summary>
        /// xUnit makes a new GarageTests for each test, so each test gets its own Game and with it
        /// a new PlayerPrefs file.
        /// </summary>
        readonly Game game = new Game();
        Garage garage;

        public GarageTests()
        {
            // Stored before the first Launch, so the game can read it at start.
            PlayerPrefs.SetString("Tutorial", "1");
            Launch();
            // Errors raised while launching are dropped, so each test's Assert.Empty(Debug.Errors)
            // covers only its own steps.
            Debug.Errors.Clear();
        }

        void Launch()
        {
            // Restart keeps the PlayerPrefs file, so a Launch after a test's steps plays a second
            // start on saved progress; garage is looked up again after every start.
            game.Restart();
            game.Start();
            garage = Game.Find<Garage>("Garage");
        }

        /// <summary>
        /// Read through GameManager.Access on each use, so after a Launch it follows the relaunched
        /// game.
        /// </summary>
        GameManager.PlayerProfile Player
        {
            get { return GameManager.Access.Player; }
        }

        /// <summary>
        /// Taken from garage on each use, so it names the car browsed right now, even after a
        /// Launch.
        /// </summary>
        Vehicle Car
        {
            get { return garage.CurrentVehicle; }
        }

        static string Read(string path)
        {
            // Goes through Host.FindActive, so the path must name a shown object; use Shown to
            // test whether it is visible.
            return Game.Find<Text>(path).text;
        }

        static bool Shown(string path)
        {
            return Host.FindActive(path) != null;
        }

        [Fact]
        public void GarageOpensOnTheLastChosenCarWithItsInfoMusicAndThePlayerBar()
        {
            // Set before the relaunch below, so this start reads the Supra as the last chosen car.
            PlayerPrefs.SetString("LastCar", "Supra");
            Launch();
            // The host writes what it shows to Game.Output as "path: value" lines, and the checks
            // below search that text.
            game.Do("wait 2\nlook");
            string seen = game.Output.ToString();
            foreach (string line in new[] { "CarInfo/CarName: Supra", "CarInfo/Class: J", "CarInfo/Price/Value: 5000", "CarInfo/MinLevel/Value: 3", "Choose/Label: Buy", "PlayerBar/Level: 1", "PlayerBar/XP: 0/1000", "PlayerBar/Money: 1000" })
                Assert.Contains(line, seen);
            // The Supra needs level 3 while the player is at level 1, so the minimum-level readout
            // is red.
            Assert.Equal(Color.red, Game.Find<Image>("CarInfo/MinLevel").color);
            Assert.False(Shown("CarPanel/Tuning"));
            // The slider is matched within 0.1 of the car's acceleration rating, while the printed
            // line carries the exact 59.5.
            Assert.InRange(Game.Find<Slider>("CarInfo/Acceleration").value, Car.AccelerationRating - 0.1f, Car.AccelerationRating + 0.1f);
            Assert.Contains("CarInfo/Acceleration: 59.5 of 96", seen); // the Supra's own rating
            MainPanel bar = Game.Find<MainPanel>("PlayerBar");
            Assert.True(bar.BoostAnimator.GetBool("Booster"));
            Assert.Same(bar.BoosterSprites[0], bar.BoosterImage.sprite);
            Assert.Contains(AudioManager.Access.player.clip, AudioManager.Access.GarageClips);
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void BrowsingShowsEachCarAndMyCarReturnsToTheChosenOne()
        {
            Vehicle gti = Car;
            // Left moves from cars[0] to cars[1], and only the browsed car's object stays active.
            game.Do("tap Left OnPointerClick");
            Vehicle mustang = garage.cars[1];
            Assert.Same(mustang, Car);
            Assert.True(mustang.GO.activeSelf);
            Assert.False(gti.GO.activeSelf);
            Assert.Equal("Mustang", Read("CarInfo/CarName"));
            Assert.Equal("800", Read("CarInfo/Price/Value"));
            Assert.Equal("Buy", Read("Choose/Label"));
            // Styling is hidden for the unowned Mustang and comes back once the owned car is shown
            // again below.
            Assert.False(Shown("CarPanel/Styling"));

            // MyCar goes from the browsed Mustang back to the GTI, the chosen car, and the label
            // turns back to Choose.
            game.Do("tap MyCar OnPointerClick");
            Assert.Same(gti, Car);
            Assert.True(gti.GO.activeSelf);
            Assert.False(mustang.GO.activeSelf);
            Assert.Equal("Choose", Read("Choose/Label"));
            Assert.True(Shown("CarPanel/Styling"));
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void BuyingChecksLevelAndMoneyThenChoosingSetsTheSessionCar()
        {
            // Two Left taps reach cars[2]; at level 1 the buy is refused with the low-XP window.
            game.Do("tap Left OnPointerClick\ntap Left OnPointerClick\ntap Choose OnPointerClick");
            Assert.True(garage.manager.LowXP.IsObjectOpened());
            // With enough XP, the next refusal is for money: 1000 does not cover this car, so
            // nothing is bought and nothing is charged.
            Player.AddXPWithoutBoost(3000);
            game.Do("tap Choose OnPointerClick");
            Assert.True(garage.manager.LowMoney.IsObjectOpened());
            Assert.False(Car.DoHave());
            Assert.Equal(1000, Player.GetMoney());

            // Right goes back to the Mustang at 800, so 1000 leaves 200 after the buy, and the
            // label turns to Choose.
            game.Do("tap Right OnPointerClick\ntap Choose OnPointerClick");
            Assert.True(Car.DoHave());
            Assert.Equal(200, Player.GetMoney());
            Assert.Equal("200", Read("PlayerBar/Money"));
            Assert.Equal("Choose", Read("Choose/Label"));
            // A second Choose on an owned car makes it the session car and moves the level picker
            // on to the game-mode step.
            game.Do("tap Choose OnPointerClick");
            Assert.Equal(Garage.AwalibleVehicles.Mustang, GameManager.Access.GetSessionSettings().carSettings.CarName);
            Assert.Equal((int)Painter.AwalibleColors.Red1, GameManager.Access.PlayerColor);
            Assert.Equal(LevelSelect.State.GameMode, garage.manager.levelSelect.currentState);
            Assert.Empty(Debug.Errors);

            // The relaunch checks that the purchase, the money and the last chosen car were all
            // saved.
            Launch();
            Assert.Equal(Garage.AwalibleVehicles.Mustang, Car.CarName);
            Assert.True(Car.DoHave());
            Assert.Equal(200, Player.GetMoney());
        }

        [Fact]
        public void TuningAStepPreviewsItsPriceInstallsAndIsSavedOnLeaving()
        {
            // One Plus makes step 1 pending; the 2-second wait runs frames before the readouts are
            // checked.
            game.Do("tap Tuning OnPointerClick\ntap Plus OnPointerClick\nwait 2");
            Vehicle gti = Car;
            Assert.Equal("1/" + gti.Engine.Iterations, Read("TuningInfo/Progress"));
            int price = garage.getPriceForStep();
            Assert.True(price > 0);
            Assert.Equal(price.ToString(), Read("Install/Label/Price/Value"));
            // The green slider shows the pending step, so it must sit above the current
            // acceleration.
            Assert.True(Game.Find<Slider>("AccelerationGreen").value > Game.Find<Slider>("CarInfo/Acceleration").value);

            // Installing charges the previewed price and raises both the current step and the
            // highest bought step to 1.
            game.Do("tap Install OnPointerClick");
            Assert.Equal(1000 - price, Player.GetMoney());
            Assert.Equal(1, gti.Engine.GetCurrentStep());
            Assert.Equal(1, gti.Engine.GetMaxIteration());
            Assert.Equal(0.925f, Player.GetRating(), 4);
            Assert.Equal("Installed", Read("Install/Label"));
            game.Do("tap Back OnPointerClick");
            Assert.False(Shown("TuningPanel"));
            Assert.True(Shown("CarPanel"));
            Assert.Empty(Debug.Errors);

            // The relaunch checks that the bought step and the lower balance were saved when the
            // tuning panel was left.
            Launch();
            Assert.Equal(1, Car.Engine.GetMaxIteration());
            Assert.Equal(1000 - price, Player.GetMoney());
        }

        [Fact]
        public void FastTuningPreselectsTheCheapestPackageInstallsItAndOffRestores()
        {
            // Money goes up to 31000, so the expected balance after the package is 31000 less its
            // price.
            Player.AddMoney(30000);
            Vehicle gti = Car;
            game.Do("tap Tuning OnPointerClick\ntap Fast OnPointerClick");
            Assert.True(garage.FastTuningToggles[0].isOn);
            // In fast tuning, the single-step controls are hidden.
            Assert.False(Shown("Steps"));
            int price = int.Parse(Read("FastInstall/Label/Price/Value"));
            game.Do("tap FastInstall OnPointerClick");
            Assert.Equal(31000 - price, Player.GetMoney());
            foreach (Tuning t in new[] { gti.Mass, gti.Engine, gti.Brakes, gti.WheelsBase, gti.Supercharger })
            {
                // Package one puts each listed tuning on a quarter of its Iterations, rounded, as
                // both its current and its highest step; with 8 iterations that is step 2.
                Assert.Equal(Mathf.RoundToInt((int)t.Iterations / 4f), t.GetCurrentStep());
                Assert.Equal(t.GetCurrentStep(), t.GetMaxIteration());
            }
            Assert.Equal("Installed", Read("FastInstall/Label"));

            // Picking another package only previews it: the first toggle goes off and a price
            // shows, while the engine keeps its installed step.
            game.Do("tap Fast3 OnPointerClick");
            Assert.False(garage.FastTuningToggles[0].isOn);
            Assert.True(int.Parse(Read("FastInstall/Label/Price/Value")) > 0);
            Assert.Equal(Mathf.RoundToInt((int)gti.Engine.Iterations / 4f), gti.Engine.GetCurrentStep());
            // Turning fast tuning off brings the step controls back, and the green preview returns
            // to the car's own acceleration.
            game.Do("tap Fast OnPointerClick\nwait 3");
            Assert.True(Shown("Steps"));
            Assert.InRange(Game.Find<Slider>("AccelerationGreen").value, gti.AccelerationRating - 0.1f, gti.AccelerationRating + 0.1f);
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void StylingAPartPreviewsItsPriceBuysItAndWheelsKeepTheWheelBase()
        {
            Vehicle gti = Car;
            game.Do("tap Styling OnPointerClick");
            // The body list opens on its first of 3 parts, which the car owns, so the button reads
            // Installed.
            Assert.Equal("1/3", Read("StylingPanel/Items"));
            Assert.Equal("Installed", Read("Buy/Label"));
            // ItemNext previews part 1 by showing its mesh and hiding part 0's.
            game.Do("tap ItemNext OnPointerClick");
            Assert.True(gti.Bodies.AwalibleDetails[1].DetailsMesh.activeSelf);
            Assert.False(gti.Bodies.AwalibleDetails[0].DetailsMesh.activeSelf);
            int price = gti.Bodies.AwalibleDetails[1].price;
            Assert.Equal(price.ToString(), Read("Buy/Label/Price/Value"));
            game.Do("tap Buy OnPointerClick");
            Assert.Equal(1000 - price, Player.GetMoney());
            Assert.Equal(1, gti.Bodies.currentId);
            Assert.Equal("Installed", Read("Buy/Label"));

            // A bought WheelsBase step gives the offset that the previewed wheels must take.
            gti.WheelsBase.LevelUp(3, true);
            game.Do("tap WheelsTab OnPointerClick\ntap ItemNext OnPointerClick");
            Transform wheels = gti.Wheels.AwalibleDetails[1].DetailsMesh.transform;
            Assert.True(wheels.gameObject.activeSelf);
            // The wheels sit at the XOffset value divided by 1.1, with the first child on the
            // negative side and the second on the positive side.
            float x = gti.WheelsBase.GetItem(Specification.XOffset).GetValue() / 1.1f;
            Assert.Equal(-x, wheels.GetChild(0).localPosition.x, 4);
            Assert.Equal(x, wheels.GetChild(1).localPosition.x, 4);
            // Back hides the previewed wheels, which were not bought.
            game.Do("tap Back OnPointerClick");
            Assert.False(wheels.gameObject.activeSelf);
            Assert.Empty(Debug.Errors);

            // The relaunch shows the bought body part again.
            Launch();
            Assert.Equal(1, Car.Bodies.currentId);
            Assert.True(Car.Bodies.AwalibleDetails[1].DetailsMesh.activeSelf);
        }

        [Fact]
        public void PaintingByArrowsSliderAndSwatchPricesTheRepaintAndBuysIt()
        {
            Vehicle gti = Car;
            DetailsToPaint body = gti.BodyColor;
            Painter.CarColor[] paints = garage.painter.CarColors;
            game.Do("tap Styling OnPointerClick\ntap BodyColorTab OnPointerClick");
            // The slider opens on the body's current colour index.
            Assert.Equal((float)body.currentColor, garage.ColorSlider.value);
            game.Do("tap ColorNext OnPointerClick");
            // ColorNext previews index 20 both in the price and on the CustomM material.
            Assert.Equal(body.Colors[20].repaintPrice.ToString(), Read("Buy/Label/Price/Value"));
            Assert.Equal(paints[20].col, garage.CustomM.color);
            // set_value calls the slider's value setter, as a drag would, and colour 13 shows on
            // the StylingColor swatch.
            game.Do("tap ColorSlider set_value 13");
            Assert.Equal(body.Colors[13].repaintPrice.ToString(), Read("Buy/Label/Price/Value"));
            Assert.Equal(paints[13].col, garage.StylingColor.color);
            // The arrows leave the slider at 13, so the swatch alone picks the colour.
            game.Do("tap ColorNext OnPointerClick\ntap Red2 OnPointerClick");
            Assert.Equal(13f, garage.ColorSlider.value);
            Assert.Equal(paints[13].col, garage.CustomM.color);
            int price = body.Colors[13].repaintPrice;
            Assert.Equal(price.ToString(), Read("Buy/Label/Price/Value"));
            game.Do("tap Buy OnPointerClick");
            Assert.Equal(1000 - price, Player.GetMoney());
            Assert.Equal(13, body.currentColor);

            // The wheels tab has its own colour list; ColorPrev previews index 14 on
            // CustomMWheels.
            game.Do("tap WheelsColorTab OnPointerClick\ntap ColorPrev OnPointerClick");
            Assert.Equal(gti.WheelsColor.Colors[14].repaintPrice.ToString(), Read("Buy/Label/Price/Value"));
            Assert.Equal(paints[14].col, garage.CustomMWheels.color);
            // Back drops previews that were not bought: the wheels show their owned colour again,
            // while the body keeps the bought 13.
            game.Do("tap Back OnPointerClick");
            Assert.Equal(paints[gti.WheelsColor.currentColor].col, garage.CustomMWheels.color);
            Assert.Equal(paints[13].col, garage.CustomM.color);
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void BackLeavesStoreStylingTuningViewModesAndTracksInTurn()
        {
            // The first Back closes only the store view inside styling, so the styling panel stays
            // open; a second Back leaves styling.
            game.Do("tap Styling OnPointerClick\ntap StoreToggler OnPointerClick\ntap Back OnPointerClick");
            Assert.True(Shown("StylingPanel"));
            game.Do("tap Back OnPointerClick");
            Assert.False(Shown("StylingPanel"));
            Assert.True(Shown("CarPanel"));
            // After styling is left, the share prompt is open by 1.1 seconds and gone again 10
            // seconds later.
            game.Do("wait 1.1");
            Assert.True(garage.ShareMe.IsObjectOpened());
            game.Do("wait 10");
            Assert.False(garage.ShareMe.IsObjectOpened());

            // Back from fast tuning also switches the fast toggle off.
            game.Do("tap Tuning OnPointerClick\ntap Fast OnPointerClick\ntap Back OnPointerClick");
            Assert.False(garage.FastTunningToggle.isOn);
            Assert.False(Shown("TuningPanel"));
            // View hides the car panel and the info panel until Back.
            game.Do("tap View OnPointerClick");
            Assert.False(Shown("CarPanel") || Shown("CarInfo"));
            game.Do("tap Back OnPointerClick");
            Assert.True(Shown("CarPanel") && Shown("CarInfo"));

            LevelSelect picker = garage.manager.levelSelect;
            // Choose on the owned car opens the level picker; each Back then steps it back one
            // state, from the chosen mode to GameMode and then to Garage.
            game.Do("tap Choose OnPointerClick");
            picker.SelectGameMode("Time");
            game.Do("tap Back OnPointerClick");
            Assert.Equal(LevelSelect.State.GameMode, picker.currentState);
            game.Do("tap Back OnPointerClick");
            Assert.Equal(LevelSelect.State.Garage, picker.currentState);
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void StepPriceAddsTheClassAndWealthRatesAndRoundsToFive()
        {
            // Each engine step costs 132 here, and the two Plus taps make steps 0 and 1 pending.
            Car.Engine.PowerUpPrice = 132;
            game.Do("tap Tuning OnPointerClick\ntap Plus OnPointerClick\ntap Plus OnPointerClick");
            // Steps 0 and 1: 132 + 132 + 132 * rate.
            Assert.Equal("295", Read("Install/Label/Price/Value"));
            // Money goes from 1000 to 20000, and the same two steps now cost 305, 10 more.
            Player.AddMoney(19000);
            // Minus then Plus returns to the same pending step, so the price is worked out again
            // with the new money or class.
            game.Do("tap Minus OnPointerClick\ntap Plus OnPointerClick");
            Assert.Equal("305", Read("Install/Label/Price/Value"));
            // At 40000 money the price is 310.
            Player.AddMoney(20000);
            game.Do("tap Minus OnPointerClick\ntap Plus OnPointerClick");
            Assert.Equal("310", Read("Install/Label/Price/Value"));
            // Class M in place of the car's own class gives 325; every price here is a multiple of
            // five.
            Car.CarType = Garage.CarTypes.M;
            game.Do("tap Minus OnPointerClick\ntap Plus OnPointerClick");
            Assert.Equal("325", Read("Install/Label/Price/Value"));
        }

        [Fact]
        public void FastPackagePricesOnlyStepsAboveTheHighestBoughtWithFivePercentALevel()
        {
            Vehicle gti = Car;
            // All nine tunings get 8 iterations and a base step price of 100; the prices below
            // show step k costing 100 + 25k, so steps 0 to 3 cost 100, 125, 150 and 175.
            foreach (Tuning t in new[] { gti.Mass, gti.Brakes, gti.Engine, gti.SuspensionLength, gti.SuspensionStrength, gti.Transmission, gti.WheelsBase, gti.WheelsAngle, gti.Supercharger })
            {
                t.Iterations = 8;
                t.PowerUpPrice = 100;
            }
            // The engine already owns steps 0 and 1, so a package charges it only for the steps
            // above those.
            gti.Engine.LevelUp(2, true);
            game.Do("tap Tuning OnPointerClick\ntap Fast OnPointerClick");
            // Level 2 of 8 for each: 8 tunings * (100 + 125), the engine has it; times 1.05.
            Assert.Equal("1890", Read("FastInstall/Label/Price/Value"));
            game.Do("tap Fast2 OnPointerClick");
            // Package 2 reaches step 3: eight tunings pay 100 + 125 + 150 = 375 each, 3000 in all,
            // and the engine pays 150, giving 3150; times 1.10 that is 3465.
            Assert.Equal("3465", Read("FastInstall/Label/Price/Value"));
            game.Do("tap Fast3 OnPointerClick");
            // (8 * 550 + 325) * 1.15 = 5433.75
            Assert.Equal("5435", Read("FastInstall/Label/Price/Value"));
            // With 20000 money, package 1 costs 1930 where it cost 1890.
            Player.AddMoney(19000);
            game.Do("tap Fast1 OnPointerClick");
            Assert.Equal("1930", Read("FastInstall/Label/Price/Value"));
            // Class M raises package 1 to 2015; Fast2 then Fast1 makes it price package 1 again.
            gti.CarType = Garage.CarTypes.M;
            game.Do("tap Fast2 OnPointerClick\ntap Fast1 OnPointerClick");
            Assert.Equal("2015", Read("FastInstall/Label/Price/Value"));
            // Reopened above 30000 money, the package is priced afresh: 8 * 245 * 1.05 = 2058.
            Player.AddMoney(20000);
            game.Do("tap Fast OnPointerClick\ntap Fast OnPointerClick");
            // 2058 shows as 2060, rounded to a multiple of five.
            Assert.Equal("2060", Read("FastInstall/Label/Price/Value"));
        }

        [Fact]
        public void AStepAtOrBelowTheHighestBoughtIsFreeAndHigherOnesCountFromTheHighestBought()
        {
            Vehicle gti = Car;
            gti.Engine.PowerUpPrice = 100;
            // The engine owns steps up to 3 and sits on step 3.
            gti.Engine.LevelUp(3, true);
            game.Do("tap Tuning OnPointerClick");
            Image pending = Game.Find<Image>("TuningInfo");
            // On the current step the tuning info is gray; stepping down to an owned step turns it
            // green.
            Assert.Equal(Color.gray, pending.color);
            game.Do("tap Minus OnPointerClick");
            Assert.Equal(Color.green, pending.color);
            Assert.Equal("Install", Read("Install/Label"));
            Assert.False(Shown("Install/Label/Price"));
            // Going down to an owned step costs nothing; the rating stays 1 and the highest bought
            // step stays 3.
            game.Do("tap Install OnPointerClick");
            Assert.Equal(1000, Player.GetMoney());
            Assert.Equal(1f, Player.GetRating());
            Assert.Equal(2, gti.Engine.GetCurrentStep());
            Assert.Equal(3, gti.Engine.GetMaxIteration());
            // Step 3 is owned, so it is still free; only the next Plus goes past it.
            game.Do("tap Plus OnPointerClick");
            Assert.Equal("Install", Read("Install/Label"));
            game.Do("tap Plus OnPointerClick");
            // Step 3 only, above the highest bought: 100 + 3 * 25.
            Assert.Equal("175", Read("Install/Label/Price/Value"));
        }

        [Fact]
        public void LevelUpStepsEachItemFromItsMinimumAndRatesIt()
        {
            Tuning mass = new Tuning { Iterations = 3, Items = new[] { new Tuning.Item { name = Specification.Mass, minValue = 1500, maxValue = 1200 } } };
            // Mass runs down from 1500 to 1200 over 3 steps: step 1 is 1500 - 300/3 = 1400, rated
            // 1200/1400 of 36. LevelUp without true leaves the highest bought step at 0.
            mass.LevelUp(1);
            Assert.Equal(1400f, mass.Items[0].GetValue(), 2);
            Assert.Equal(1200f / 1400f * 36f, mass.rating, 3);
            Assert.Equal(0, mass.GetMaxIteration());
            // A step past Iterations is held at 3, the end, which gives the full 36.
            mass.LevelUp(5, true);
            Assert.Equal(3, mass.GetCurrentStep());
            Assert.Equal(3, mass.GetMaxIteration());
            Assert.Equal(36f, mass.rating, 3);

            Tuning engine = new Tuning { Iterations = 3, Items = new[] { new Tuning.Item { name = Specification.EnginePower, minValue = 2000, maxValue = 3500 } } };
            // Power runs up from 2000 to 3500: step 2 is 2000 + 1500 * 2/3 = 3000, rated 3000/7500
            // of 36.
            engine.LevelUp(2);
            Assert.Equal(3000f, engine.Items[0].GetValue(), 2);
            Assert.Equal(3000f / 7500f * 36f, engine.rating, 3);
            Assert.Equal(3000f, engine.Items[0].GetPreiewValue(2, 3), 2);
            // Step 0 gives back the minimum value.
            engine.LevelUp(0);
            Assert.Equal(2000f, engine.Items[0].GetValue(), 2);
        }

        [Fact]
        public void StylingPriceIsThePartPlusTheRepaintAndAnOwnedPartIsFree()
        {
            Vehicle gti = Car;
            // Part 1 previewed with colour 20 costs both prices together.
            game.Do("tap Styling OnPointerClick\ntap ItemNext OnPointerClick\ntap ColorNext OnPointerClick");
            int price = gti.Bodies.AwalibleDetails[1].price + gti.BodyColor.Colors[20].repaintPrice;
            Assert.Equal(price.ToString(), Read("Buy/Label/Price/Value"));
            // After the buy, ItemPrev goes back to owned part 0, which reads Install and shows no
            // price.
            game.Do("tap Buy OnPointerClick\ntap ItemPrev OnPointerClick");
            Assert.Equal(1000 - price, Player.GetMoney());
            Assert.Equal(20, gti.BodyColor.currentColor);
            Assert.Equal("Install", Read("Buy/Label"));
            Assert.False(Shown("Buy/Label/Price"));
            game.Do("tap ItemNext OnPointerClick\ntap ItemNext OnPointerClick");
            // Spending all the money leaves nothing for part 2, so Buy opens the low-money window
            // and the part stays unowned.
            Player.BuyItem(Player.GetMoney());
            game.Do("tap Buy OnPointerClick");
            Assert.True(garage.manager.LowMoney.IsObjectOpened());
            Assert.False(gti.Bodies.AwalibleDetails[2].doHave);
        }

        [Fact]
        public void CarSetupIsSavedAndConfiguredBackOnTheNextStart()
        {
            Vehicle mustang = garage.cars[1];
            // The Mustang is set up by hand rather than through the UI, and SaveVehicleData stores
            // the setup for the relaunch.
            mustang.Get(true);
            mustang.Wheels.AwalibleDetails[2].doHave = true;
            mustang.Wheels.currentId = 2;
            mustang.BodyColor.currentColor = 7;
            mustang.WheelsBase.LevelUp(4, true);
            // Bought up to step 4 and then set back to step 2, it ends with current step 2 and
            // highest step 4.
            mustang.WheelsBase.LevelUp(2);
            mustang.SuspensionLength.LevelUp(1, true);
            mustang.SaveVehicleData();

            Launch();
            Vehicle loaded = garage.cars[1];
            Assert.True(loaded.DoHave());
            Assert.Equal(2, loaded.Wheels.currentId);
            Assert.True(loaded.Wheels.AwalibleDetails[2].DetailsMesh.activeSelf);
            Assert.False(loaded.Wheels.AwalibleDetails[0].DetailsMesh.activeSelf);
            Assert.Equal(7, loaded.BodyColor.currentColor);
            Assert.Equal(2, loaded.WheelsBase.GetCurrentStep());
            Assert.Equal(4, loaded.WheelsBase.GetMaxIteration());
            float x = loaded.WheelsBase.GetItem(Specification.XOffset).GetValue() / 1.1f;
            Assert.Equal(x, loaded.Wheels.AwalibleDetails[2].DetailsMesh.transform.GetChild(1).localPosition.x, 4);
            // Suspension length at step 1 lowers the body from 0.45 by one Iterations-th of 0.15.
            Assert.Equal(0.45f - 0.15f / (int)loaded.SuspensionLength.Iterations, loaded.mb.transform.localPosition.y, 4);
            // Stability is the sum of the wheelbase rating and both suspension ratings.
            Assert.Equal(loaded.WheelsBase.rating + loaded.SuspensionLength.rating + loaded.SuspensionStrength.rating, loaded.StabilityRating, 4);
            // A snapshot at full tuning leaves the car on its own steps.
            loaded.GetCarConfiguration(2);
            Assert.Equal(new[] { 2, 4 }, new[] { loaded.WheelsBase.GetCurrentStep(), loaded.WheelsBase.GetMaxIteration() });
        }

        [Fact]
        public void NextPrevStopsAtBothEnds()
        {
            // Right on the first car leaves it where it is.
            game.Do("tap Right OnPointerClick");
            Assert.Same(garage.cars[0], Car);
            // From cars[0], the third Left stays on cars[2], the last car in the list here.
            game.Do("tap Left OnPointerClick\ntap Left OnPointerClick\ntap Left OnPointerClick");
            Assert.Same(garage.cars[2], Car);
            Assert.True(garage.cars[2].GO.activeSelf);
            Assert.False(garage.cars[1].GO.activeSelf);
        }
    }
}
