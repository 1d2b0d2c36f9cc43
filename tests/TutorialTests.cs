/*
 * Plays the Tutorial scene by sending script lines (waits, taps on named UI handlers, triggers) to
 * the Game harness, then checks panels, car control and settings at each stage. Open counts a
 * panel as open only when it is found active and its EasyTween reports it opened.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The first launch's Tutorial scene (job 29).</summary>
    public class TutorialTests
    {
        static bool Open(string name)
        {
            GameObject panel = Host.FindActive(name);
            return panel != null && panel.GetComponent<EasyTween>().IsObjectOpened();
        }

        [Fact]
        public void IntroSettingsCheckpointAndFinishLeadToTheGarage()
        {
            // Cleared so that the final empty check sees only errors logged during this run.
            Debug.Errors.Clear();
            Game game = new Game().Start();
            Assert.Equal("Tutorial", game.Scene);
            // The flag is already saved on entry, so a later launch would go to the Garage even if
            // the tutorial is left unfinished.
            Assert.Equal("1", PlayerPrefs.GetString("Tutorial"));
            RCC_CarControllerV3 car = Game.Find<RCC_CarControllerV3>("TutorialCar");
            Assert.True(car.CompareTag("Player"));
            Assert.False(Open("Intro"));
            game.Do("wait 0.5");
            // The intro opens half a second in; the finish panel waits for the finish.
            Assert.True(Open("Intro"));
            Assert.False(Open("FinishPanel"));
            // A press and release on Gas is enough to close the intro.
            game.Do("tap Gas OnPointerDown\nwait 0.2\ntap Gas OnPointerUp");
            Assert.False(Open("Intro"));

            game.Do("trigger ControlCheckpoint TutorialCar\nwait 1.6");
            Assert.False(car.canControl);
            Assert.True(Open("Controls") && Open("FastSettings"));
            // The control toggles open on the type in force: a fresh profile's buttons.
            Assert.True(Game.Find<UnityEngine.UI.Toggle>("Control1").isOn);
            game.Do("tap Control1 OnPointerClick\ntap SteerSens set_value 1.5\ntap Inverse OnPointerClick\ntap Done OnPointerClick");
            RCC_Settings.Options options = RCC_Settings.Instance.GameSettings;
            // Boxing into object arrays checks all three settings in one assert, so each type must
            // match exactly: int 1, bool true, float 1.5f.
            Assert.Equal(new object[] { 1, true, 1.5f }, new object[] { options.ControlType, options.InverseControl, options.ControlSens });
            Assert.Equal(1.5f, car.steerSensitivity);
            Assert.True(car.canControl);
            Assert.False(Open("Controls") || Open("FastSettings"));
            // Steering buttons shown, the pedals on the left half with the inverse control.
            GameUI ui = Game.Find<GameUI>("GameUI");
            Assert.True(ui.SteerButtons.gameObject.activeInHierarchy);
            // An anchorMin.x of 0 puts the pedals' area at the screen's left edge.
            Assert.Equal(0f, ui.Pedals.anchorMin.x);

            game.Do("trigger TutorialFinish TutorialCar\nwait 0.2");
            Assert.False(car.canControl);
            Assert.True(Open("FinishPanel"));
            // Leaving through GarageButton is what clears FirstLaunch, which the checks below
            // confirm.
            game.Do("tap GarageButton OnPointerClick\nwait 0.1");
            Assert.Equal("Garage", game.Scene);
            Assert.False(GameManager.Access.FirstLaunch);
            Assert.Empty(Debug.Errors);
        }
    }
}
