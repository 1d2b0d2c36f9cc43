/*
 * Checks the track's smaller pieces, such as the speedometer, hints, lights, pools, trajectory
 * points, slow-motion zones and on-screen controls, together with the garage camera and some
 * helpers. Races start through Drive or Race.Start, and the tests steer them with scripted taps,
 * touches, tilts and triggers. Many checks also read the scene directly or run single frames with
 * Engine.Frame to find the exact step where something changes. Player and Finished are read again
 * each time they are used, so after a new race starts they refer to the new race's objects.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Modes = GameSessionSettings.GameModes;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The track's pieces, the controls and the small helpers, from a track scene with a session
    /// (on-screen buttons chosen) or from the garage, and the rules they rest on.
    /// </summary>
    public class PiecesTests : ErrorFreeTests
    {
        /// <summary>
        /// Difficult and ControlType are set in the setup callback, before the race is built, so
        /// the track picks up that difficulty and the on-screen buttons.
        /// </summary>
        static Game Drive(Modes mode = Modes.Time, int difficult = 0)
        {
            return Race.Start(mode, s =>
            {
                s.Difficult = difficult;
                RCC_Settings.Instance.GameSettings.ControlType = 1;
            });
        }

        /// <summary>
        /// This is read again on every use, so after Race.Start it returns the new first racer's
        /// controller rather than one held from before.
        /// </summary>
        static RCC_CarControllerV3 Player
        {
            get { return Race.Level.Racers[0].carController; }
        }

        static bool Finished
        {
            get { return Host.FindActive("FinishPanel") != null; }
        }

        /// <summary>
        /// Builds the scripted trigger for the i-th trajectory point, so Point(2) is "trigger
        /// PointTrigger(Clone)#2 Racer1".
        /// </summary>
        static string Point(int i)
        {
            return "trigger PointTrigger(Clone)#" + i + " Racer1";
        }

        [Fact]
        public void TrackPiecesMeetTheCarFromTheSpeedometerToThePoliceLights()
        {
            Game game = Drive();
            game.Do("tap StartButton OnPointerClick\ntap Gas OnPointerDown\nwait 4");
            Assert.True(Player.speed > 35);
            // The speedometer shows the speed with the fraction dropped, so 37.8 shows "37".
            Assert.Equal(((int)Player.speed).ToString(), Game.Find<Text>("Speed").text);

            game.Do("trigger Hint Racer1");
            Assert.Equal("80 m", Game.Find<Text>("InstructorPanel/Distance").text);

            // A trick held past its shortest time is kept; O shows it as a looping preview.
            game.Do("trigger TrickZone Racer1\nwait 1\nuntrigger TrickZone Racer1\nkey O\nwait 0.1");
            Assert.NotNull(Game.Find<RawImage>("Temp_GIF_Preview").texture);

            Renderer lamp = Race.Level.Racers[0].transform.Find("BrakeLight").GetComponent<Renderer>();
            // Color.white * 0 is all zeros, so the brake lamp's emission is black until the brake
            // is pressed.
            Assert.Equal(Color.white * 0, lamp.materials[1].GetColor("_EmissionColor"));
            game.Do("tap Gas OnPointerUp\ntap Brake OnPointerDown\nwait 0.5");
            Assert.Equal(Color.red, lamp.materials[1].GetColor("_EmissionColor"));
            game.Do("tap Brake OnPointerUp\nwait 0.5");

            // These props start asleep, so the physics engine leaves them at rest until something
            // touches them.
            Assert.All(new[] { "Cone0", "Cone3", "RoadStopBlock", "Crate" }, n => Assert.True(Game.Find<Rigidbody>(n).IsSleeping()));
            game.Do("tap ConePool GetObject\ntap ConePool GetObject");
            // Each GetObject takes one cone from the pool, so two calls put two pooled cones in
            // the scene.
            Assert.Equal(2, Object.FindObjectsOfType<StreetCone>().Count(c => c.name == "PooledCone(Clone)"));

            // Past its first delay (0.5 to 1.5 s) the police car's light bar flips once a second.
            Race.Start(Modes.Chase, null, game);
            Transform lights = GameObject.Find("PoliceCar(Clone)/Signals").transform;
            float side = lights.localScale.x;
            // Frames are run one at a time for at most 120, stopping at the first flip, so a light
            // bar that never flips fails at the assert below instead of leaving the loop running
            // forever.
            for (int i = 0; i < 120 && lights.localScale.x == side; i++)
                Engine.Frame();
            Assert.Equal(-side, lights.localScale.x);
            game.Do("wait 0.9");
            Assert.Equal(-side, lights.localScale.x);
            // At 0.9 s after the flip it has not flipped back, and by 1.1 s it has, which shows a
            // period of about 1 s.
            game.Do("wait 0.2");
            Assert.Equal(side, lights.localScale.x);
        }

        [Fact]
        public void ControlsMoveTheCarTheCamerasAndTheRaceScreensMarks()
        {
            Game game = Drive();
            Transform cursor = Host.FindActive("StartPanel/Cursor").transform;
            float y = cursor.localPosition.y;
            game.Do("wait 0.3");
            Assert.NotEqual(y, cursor.localPosition.y);
            // The start panel's cursor moves on its own and stays between 10 and 30 in y.
            Assert.InRange(cursor.localPosition.y, 10f, 30f);

            game.Do("tap StartButton OnPointerClick");
            game.Do("tap SettingsToggle OnPointerClick\ntap Control2 OnPointerClick\ntap SettingsClose OnPointerClick\ntilt 0.2\nwait 1");
            // Control2 switches steering to tilt: a tilt of 0.2 sets steerInput to 0.6, and a tilt
            // of 0 sets it back to 0.
            Assert.Equal(0.6f, Player.steerInput, 2);
            game.Do("tilt 0\nwait 1");
            Assert.Equal(0f, Player.steerInput, 2);

            // The map pans against the finger: 50 px of a 256 px picture of 120 m is 23.4 m.
            Transform map = GameObject.Find("MapCamera").transform;
            game.Do("touch 100 100\nwait 0.1\ntouch 150 100\nwait 0.1\ntouch");
            // The finger moves 50 px to the right. 50 × 120 / 256 is 23.4375 m, and the map moves
            // by that much the other way, to x = -23.44.
            Assert.Equal(-23.44f, map.position.x, 2);

            Transform label = Race.Level.Racers[0].transform.Find("NameLabel");
            Vector3 toCamera = (Camera.main.transform.position - label.position).normalized;
            // A dot product above 0.999 means the name label faces the camera to within about 2.5
            // degrees.
            Assert.True(Vector3.Dot(label.forward, toCamera) > 0.999f);
            Transform shadow = GameObject.Find("ShadowFollow").transform;
            Assert.Equal(GameObject.FindGameObjectWithTag("CamFollow").transform.position, shadow.position);
            // The shadow rig sits on the camera's follow target, and its child points straight
            // down.
            Assert.Equal(-1f, shadow.GetChild(0).forward.y, 3);

            // The garage's camera circles the cars until the view mode gives it to the player.
            game = new Game();
            PlayerPrefs.SetString("Tutorial", "1");
            game.Start();
            Transform pivot = GameObject.Find("CarPivot").transform;
            Transform cam = GameObject.Find("GarageCamera").transform;
            float turn = pivot.eulerAngles.y;
            game.Do("wait 1");
            // The garage pivot turns by 10 degrees in 1 s.
            Assert.Equal(turn + 10, pivot.eulerAngles.y, 1);
            game.Do("tap View OnPointerClick\nwait 1");
            Assert.NotNull(Host.FindActive("OrbitCanvas"));
            game.Do("touch 640 360\ntap GarageCamera StartDrag\ntouch 712.5 360\ntap GarageCamera Drag\ntap GarageCamera PointerExit\ntouch\nwait 2");
            Assert.Equal(350f, pivot.eulerAngles.y, 1);
            float distance = Vector3.Distance(cam.position, pivot.position);
            game.Do("touch 500 360 780 360\nwait 0.1\ntouch 501 360 779 360\nwait 0.1\ntouch");
            // The two fingers go from 280 px apart to 278 px apart, 2 px closer, and the camera
            // ends 2 units nearer the pivot.
            Assert.Equal(distance - 2, Vector3.Distance(cam.position, pivot.position), 2);
            game.Do("tap Back OnPointerClick\nwait 0.5");
            Assert.Null(Host.FindActive("OrbitCanvas"));
            // After the view closes, the pivot turns again at 10 degrees a second: 0.5 s from 350
            // gives 355.
            Assert.Equal(355f, pivot.eulerAngles.y, 0);
        }

        [Fact]
        public void SmallHelpersRunOnTheTrack()
        {
            Game game = Race.Start(Modes.Time);
            game.Do("look");
            Assert.Contains("GUI: 60.0 fps", game.Output.ToString());
            Assert.Equal(60, Application.targetFrameRate);

            // A tap raises temp1's race event; temp2 prints its id.
            TextWriter console = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                game.Do("touch 10 10\nwait 0.1\ntouch");
            }
            finally
            {
                Console.SetError(console);
            }
            // Each line is trimmed before it is compared, so a printed "1" passes whatever line
            // ending follows it.
            Assert.Contains("1", log.ToString().Split('\n').Select(l => l.Trim()));

            OffRoadEditor editor = Game.Find<OffRoadEditor>("OffRoadEditor");
            Assert.Equal(4, editor.GetBlockID());
            // Blocks the scene holds keep their place; a copy made in the game leaves its parent.
            Assert.Same(editor.transform, editor.newBlock.transform.parent);
            // Instantiate is given the editor as parent, yet the copy ends up with no parent.
            Assert.Null(Object.Instantiate(editor.newBlock, editor.transform).transform.parent);

            Camera main = Camera.main;
            try
            {
                // The screen is filled red so that the camera recorder's grabbed texture can be
                // checked. The finally block sets it back to mid-grey so a failed check does not
                // leave other tests with a red screen.
                Screen.Fill(Color.red);
                game.Do("wait 0.1");
                Assert.Equal(Color.red, main.GetComponent<CameraRecorder>().grabTexture.GetPixel(5, 5));
            }
            finally
            {
                Screen.Fill(new Color(0.5f, 0.5f, 0.5f, 1f));
            }
            temp_GIF_Recorder gif = main.GetComponent<temp_GIF_Recorder>();
            gif.Record = true;
            game.Do("wait 1");
            // 30 frames are kept after 1 s. At that rate 5 s would be 150 frames, so the 120 seen
            // after 5 s means the recorder stops at 120.
            Assert.Equal(30, gif.GetGIF().Length);
            game.Do("wait 4");
            RenderTexture[] frames = gif.GetGIF();
            Assert.Equal(120, frames.Length);

            Rigidbody hood = Race.Level.Racers[0].GetComponentInChildren<RCC_HoodCamera>().GetComponent<Rigidbody>();
            Assert.Equal(RigidbodyInterpolation.Interpolate, hood.interpolation);
            // FixShake turns the hood camera's interpolation off for one fixed step, 0.02 s, and
            // back on after the next one, at 0.04 s.
            hood.GetComponent<RCC_HoodCamera>().FixShake();
            float start = Time.fixedTime;
            while (hood.interpolation == RigidbodyInterpolation.Interpolate)
                Engine.Frame();
            Assert.Equal(start + 0.02f, Time.fixedTime, 3);
            while (hood.interpolation == RigidbodyInterpolation.None)
                Engine.Frame();
            Assert.Equal(start + 0.04f, Time.fixedTime, 3);

            LevelManager level = Race.Level;
            game.Do("key R\nwait 0.1");
            // Unity's overloaded == treats a destroyed object as null, so == is used here rather
            // than Assert.Null, which would see a live C# reference. The same holds for the frames
            // below.
            Assert.True(level == null);
            // The reload releases the recorder's frames.
            Assert.All(frames, f => Assert.True(f == null));
            Assert.Equal(Race.Track.ToString(), game.Scene);
            // After R reloads the same track, a Time race has only the player's car.
            Assert.Single(Race.Level.Racers);
        }

        [Fact]
        public void TrajectoryPointsCountOnlyInOrderAndTheLastFinishesTheRace()
        {
            Game game = Drive();
            PointTrigger[] points = Object.FindObjectsOfType<PointTrigger>();
            Assert.Equal(3, points.Length);
            Assert.All(points, p => Assert.Equal(4f, p.GetComponent<SphereCollider>().radius));
            // The second and third points are triggered before the first, and none of them counts,
            // because only the next point in order is taken.
            game.Do("tap StartButton OnPointerClick\n" + Point(1) + "\n" + Point(2));
            Assert.DoesNotContain(points, p => p.passed);
            game.Do(Point(0) + "\n" + Point(2));
            Assert.Equal(new[] { true, false, false }, points.Select(p => p.passed));
            // Triggering point 0 again changes nothing, point 1 is now next and counts, and the
            // race is still running until the last point.
            game.Do(Point(0) + "\n" + Point(1));
            Assert.False(Finished);
            game.Do(Point(2));
            Assert.True(Finished);

            // A harder race makes the points smaller.
            Drive(Modes.Time, 2);
            // At difficulty 2 the sphere radius is 2 instead of 4.
            Assert.All(Object.FindObjectsOfType<PointTrigger>(), p => Assert.Equal(2f, p.GetComponent<SphereCollider>().radius));
        }

        [Fact]
        public void SlowMotionOnlyAboveSpeed35AndOncePerZone()
        {
            Game game = Drive(Modes.Duel);
            game.Do("tap StartButton OnPointerClick");
            Race.Level.Racers[1].carController.speed = 100;
            // A bot passing through the zone at 100 neither slows time nor uses the zone up, since
            // it is still active later on.
            game.Do("trigger SlomoZone Racer2\nuntrigger SlomoZone Racer2");
            Player.speed = 35;
            // A speed of exactly 35 is not above the limit, so time keeps running at 1.
            game.Do("trigger SlomoZone Racer1");
            Assert.Equal(1f, Time.timeScale);
            game.Do("untrigger SlomoZone Racer1");
            Assert.NotNull(Host.FindActive("SlomoZone"));

            Player.speed = 36;
            game.Do("trigger SlomoZone Racer1\nwait 1");
            Assert.Equal(0.3f, Time.timeScale);
            // Only the player's car writes the speedometer; in a Bet race, the watched car does.
            Assert.Equal(((int)Player.speed).ToString(), Game.Find<Text>("Speed").text);
            Assert.NotNull(Host.FindActive("SlomoFade"));
            // Entering and leaving again ends the slow motion, removes the fade and removes the
            // zone, so each zone slows time only once.
            game.Do("trigger SlomoZone Racer1\nuntrigger SlomoZone Racer1");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(Host.FindActive("SlomoFade"));
            Assert.Null(Host.FindActive("SlomoZone"));

            Race.Start(Modes.Bet, null, game);
            // In the Bet race the speedometer follows the second car: it shows that car's 42, not
            // the 70 of the first racer.
            game.Do("tap Bet500 OnPointerClick");
            Race.Level.Racers[0].carController.speed = 70;
            Race.Level.Racers[1].carController.speed = 42;
            game.Do("wait 0.1");
            Assert.Equal("42", Game.Find<Text>("Speed").text);
        }

        [Fact]
        public void SteeringRampsUpReleasesTwiceAsFastAndOppositeButtonsCancel()
        {
            Game game = Drive();
            CrossPlatformInputManager.VirtualAxis steer = CrossPlatformInputManager.VirtualAxisReference("Horizontal");
            CrossPlatformInputManager.VirtualAxis pedals = CrossPlatformInputManager.VirtualAxisReference("Vertical");
            game.Do("tap Right OnPointerDown\nwait 0.15");
            float rise = steer.GetValue;
            // After 0.15 s of Right the axis has only partly risen, so steering builds up over
            // time.
            Assert.InRange(rise, 0.05f, 0.45f);
            game.Do("wait 1");
            Assert.Equal(1f, steer.GetValue, 2);
            game.Do("tap Right OnPointerUp\nwait 0.15");
            // After 0.15 s of letting go, the axis has dropped by more than 1.5 times its rise
            // over the same time, which checks that release is about twice as fast, with some
            // slack.
            Assert.True(1f - steer.GetValue > 1.5f * rise);
            game.Do("tap Left OnPointerDown\nwait 1");
            Assert.Equal(-1f, steer.GetValue, 2);
            game.Do("tap Right OnPointerDown\nwait 1");
            // With Left still held, pressing Right brings the axis back to 0, so opposite buttons
            // cancel.
            Assert.Equal(0f, steer.GetValue, 2);

            // The pedals are on or off: full at once, and gas with brake is none.
            game.Do("tap Gas OnPointerDown\nwait 0.3");
            Assert.Equal(1f, pedals.GetValue, 1);
            game.Do("tap Brake OnPointerDown\nwait 0.3");
            Assert.Equal(0f, pedals.GetValue, 1);
            game.Do("tap Gas OnPointerUp\nwait 0.3");
            // Letting go of gas with brake held leaves -1, so the brake on its own reverses the
            // axis.
            Assert.Equal(-1f, pedals.GetValue, 1);
            game.Do("tap Brake OnPointerUp\ntap Left OnPointerUp\ntap Right OnPointerUp\nwait 1");
            Assert.Equal(0f, pedals.GetValue, 2);
            Assert.Equal(0f, steer.GetValue, 2);
        }
    }
}
