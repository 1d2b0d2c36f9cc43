/*
 * Drives whole races through the scripted Game host to check how a finished run becomes a ghost or
 * a replay car, and how replay zones record and play back. Each test starts a race, moves the
 * player's car by setting its transform between waits, and finishes it with a scripted trigger. It
 * then starts a later race or opens the replay and compares positions, tags, cameras or the saved
 * file's bytes against what was recorded. Race.Level and Race.Track refer to whichever race was
 * started last, so each test reads them again after starting a new race.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Modes = GameSessionSettings.GameModes;

namespace Tests
{
    /// <summary>
    /// The own ghost and InputRecorder's file (job 24), the replay zones (job 25), and their rules.
    /// </summary>
    public class GhostTests : ErrorFreeTests
    {
        /// <summary>
        /// Each name becomes its own scripted click, sent in order, so a list of names walks
        /// through menus one screen at a time.
        /// </summary>
        static void Press(Game game, params string[] names)
        {
            foreach (string name in names)
                game.Do("tap " + name + " OnPointerClick");
        }

        /// <summary>
        /// A null from Host.FindActive means no active object has that name, so hidden and missing
        /// both count as not shown.
        /// </summary>
        static bool Shown(string name)
        {
            return Host.FindActive(name) != null;
        }

        [Fact]
        public void KeptRunIsOfferedOnItsTrackAndRacedAsGhostOnTheOtherSlot()
        {
            // The tutorial flag is set before Start so the garage opens on the menus the clicks
            // below expect.
            Game game = new Game();
            PlayerPrefs.SetString("Tutorial", "1");
            game.Start();
            Press(game, "Choose", "Time", "Desert_1");
            // With no run kept yet on this track, the ghost option does not appear.
            Assert.False(Shown("Option2"));
            Press(game, "Play");
            game.Do("wait 1\ntap StartButton OnPointerClick");
            CarGameManager player = Race.Level.Racers[0];
            int slot = player.carPositionId;
            // The car is put at each point for 0.5 s, so the kept run holds these three places
            // half a second apart.
            Vector3[] path = { new Vector3(0, 0, 50), new Vector3(2, 0, 200), new Vector3(0, 0, 499) };
            foreach (Vector3 p in path)
            {
                player.transform.position = p;
                game.Do("wait 0.5");
            }
            // Slower than the target (60): no new best, so the run is offered.
            Race.Level.time = 70;
            game.Do("trigger Finish Racer1");
            Press(game, "KeepGhost");
            Assert.False(Shown("KeepGhost"));
            Press(game, "GarageButton");
            game.Do("wait 0.1");

            // Option2 turns the ghost on for Desert_1; going to Offroad, which has no kept run,
            // then checks that the option is hidden and switched off.
            Press(game, "Choose", "Time", "Desert_1", "Option2", "Back", "Offroad");
            // A track without a ghost hides the option and turns it off.
            Assert.False(Shown("Option2"));
            Assert.Equal(GameSessionSettings.TrainingModes.Basic, GameManager.Access.GetSessionSettings().TrainingMode);
            Press(game, "Back", "Desert_1", "Option2", "Play");
            game.Do("wait 1");
            LevelManager level = Race.Level;
            CarGameManager ghost = level.Racers[0];
            // The ghost starts on the slot the player drove from, and the player is moved to the
            // other one (1 - slot, with two slots).
            Assert.Equal(level.spawnPoints[slot].position, ghost.transform.position);
            Assert.Equal(level.spawnPoints[1 - slot].position, level.Racers[1].transform.position);
            // Kinematic, untagged and on its own layer, the ghost is only placed by the replay and
            // is not a racer that physics moves.
            Assert.True(ghost.GetComponent<Rigidbody>().isKinematic && ghost.CompareTag("Untagged") && ghost.gameObject.layer == 11);
            game.Do("tap StartButton OnPointerClick\nwait 0.75");
            // 0.75 s after the start the ghost stands on the second point, and 1 s later on the
            // third, which matches the half-second spacing used when recording.
            Assert.Equal(path[1], ghost.transform.position);
            game.Do("wait 1");
            Assert.Equal(path[2], ghost.transform.position);
        }

        [Fact]
        public void GhostIsItsOwnCarOnItsSlotAndANewBestIsNotOffered()
        {
            // The saved ghost uses the second car and slot 1, so both the ghost and the player's
            // car should differ from their defaults.
            CarGameManager.Ghost kept = new CarGameManager.Ghost { Vehicle = CarSpec.All[1].Name, CarPosition = 1 };
            Game game = Race.Start(Modes.Time, s =>
            {
                s.TrainingMode = GameSessionSettings.TrainingModes.withShadow;
                GameManager.Access.SaveGhost(Race.Track.ToString(), kept);
            });
            LevelManager level = Race.Level;
            Assert.Equal(new[] { CarSpec.All[1].Name, CarSpec.All[0].Name }, level.Racers.Select(r => r.Vehicle));
            Assert.Equal(level.spawnPoints[1].position, level.Racers[0].transform.position);
            Assert.Equal(level.spawnPoints[0].position, level.Racers[1].transform.position);
            game.Do("tap StartButton OnPointerClick\nwait 1\ntrigger Finish Racer2");
            // Finishing ahead of a ghost is a new best, so the run is saved without being offered.
            Assert.False(Shown("KeepGhost"));
        }

        [Fact]
        public void InputRecorderFileHoldsThePlayersRunAndTheTracksReplayCarFollowsIt()
        {
            // Deleting the file first means every byte read below comes from this race.
            string file = Path.Combine("Saves", Race.Track + ".ghost");
            File.Delete(file);
            Game game = Race.Start(Modes.Duel);
            Assert.False(Shown("ReplayCar"));
            CarGameManager player = Race.Level.Racers[0];
            Transform car = player.transform;
            // The car moves along its forward by its speed: 36 km/h is 5 m in half a second.
            car.position = new Vector3(1, 0, 10);
            car.rotation = Quaternion.Euler(0, 90, 0);
            player.carController.speed = 36;
            game.Do("wait 0.5");
            // 36 km/h is 10 m/s, so in 0.5 s the car moves 5 m along its forward, which is +x at a
            // yaw of 90: from x = 1 to x = 6.
            Assert.True(Vector3.Distance(new Vector3(6, 0, 10), car.position) < 1e-3f);
            player.carController.speed = 0;
            car.position = new Vector3(2, 0, 20);
            car.rotation = Quaternion.Euler(0, 30, 0);
            game.Do("wait 0.5\ntrigger Finish Racer1");
            // The wheel model's place is read at the finish line, so it can be compared with the
            // last sample written.
            Vector3 wheel = car.GetComponentInChildren<RCC_WheelCollider>().wheelModel.position;
            // A bot over the line later records nothing.
            Race.Level.Racers[1].transform.position = new Vector3(9, 0, 90);
            game.Do("wait 0.5\ntrigger Finish Racer2");

            // CarPosition and count, then 30 floats a sample: position, rotation, four wheels' position and rotation.
            byte[] bytes = File.ReadAllBytes(file);
            // The count is an int at byte 4, and each sample is 30 four-byte floats, or 120 bytes.
            // For example, 60 samples give 8 + 7200 bytes.
            int count = BitConverter.ToInt32(bytes, 4);
            Assert.Equal(8 + 120 * count, bytes.Length);
            // The offset at is counted in bytes inside a sample: 0 reads the position, 12 the
            // rotation's angles, and 24 the first wheel's position.
            Func<int, int, Vector3> read = (i, at) => new Vector3(BitConverter.ToSingle(bytes, 8 + 120 * i + at),
                BitConverter.ToSingle(bytes, 12 + 120 * i + at), BitConverter.ToSingle(bytes, 16 + 120 * i + at));
            Assert.Equal(new Vector3(2, 0, 20), read(count - 1, 0));
            Assert.Equal(30f, read(count - 1, 12).y, 3);
            Assert.Equal(wheel, read(count - 1, 24));
            // The car waited 0.5 s at (2, 0, 20) before finishing. At 50 samples a second, which
            // is the rate the replay wait below uses, that is 25 samples, so sample count - 26 is
            // the last one taken before the jump.
            Assert.True(Vector3.Distance(new Vector3(6, 0, 10), read(count - 26, 0)) < 1e-3f);

            // The next race on the track places a car that replays the file from the scene's start.
            Race.Start(Modes.Time, null, game);
            car = Host.FindActive("ReplayCar").transform;
            Assert.True(car.GetComponent<Rigidbody>().isKinematic && car.CompareTag("Untagged"));
            game.Do("wait 0.25");
            // A quarter of a second in, the car is about halfway along its 1 to 6 m stretch, near
            // x = 3.5. The range allows for timing slack.
            Assert.InRange(car.position.x, 1.5f, 5.5f);
            Assert.Equal(10f, car.position.z);
            // Including the earlier 0.25 s, the total wait is count / 50 - 1 seconds. Look then
            // prints the scene's state to Output.
            game.Do("wait " + (count / 50f - 1.25f) + "\nlook");
            Assert.Equal(new Vector3(2, 0, 20), car.position);
            Assert.Equal(30f, car.eulerAngles.y, 3);
            Assert.True(Vector3.Distance(wheel, car.GetComponentInChildren<RCC_WheelCollider>().wheelModel.position) < 1e-4f);
            Assert.Contains("car: ReplayCar at 2, 0, 20", game.Output.ToString());
        }

        [Fact]
        public void ZoneRecordsRacersAndObstaclesAndReplaysThemThroughItsCameras()
        {
            Game game = Race.Start(Modes.Duel);
            Transform player = Race.Level.Racers[0].transform;
            Transform barrel = GameObject.Find("Barrel").transform;
            Camera[] cams = Game.Find<GifZone>("ReplayZone").cams.Select(c => c.cam).ToArray();
            player.position = new Vector3(0, 0, 100);
            // The barrel and the player both enter the zone, so the zone records both of them
            // until the player leaves it 1 s later.
            game.Do("tap StartButton OnPointerClick\ntrigger ReplayZone Barrel\ntrigger ReplayZone Racer1\nwait 0.5");
            player.position = new Vector3(0, 0, 110);
            barrel.position = new Vector3(6, 0, 112);
            game.Do("wait 0.5\nuntrigger ReplayZone Racer1");
            player.position = new Vector3(0, 0, 499);
            game.Do("trigger Finish Racer1");

            Press(game, "ReplayNext");
            Assert.True(cams[0].enabled && !cams[1].enabled);
            // Opening the replay puts the barrel back at a recorded place, not at the (6, 0, 112)
            // it was moved to.
            Assert.Equal(new Vector3(4, 0, 105), barrel.position);
            game.Do("wait 0.1");
            Assert.Equal(new Vector3(0, 0, 100), player.position);
            // During the replay the player's body is kinematic, so only the replay moves it.
            Assert.True(player.GetComponent<Rigidbody>().isKinematic);
            game.Do("wait 0.6");
            Assert.Equal(new Vector3(0, 0, 110), player.position);
            // Looping: after the recorded second the replay starts over.
            game.Do("wait 0.5");
            // The recording is about 1 s long, so 1.2 s into the replay falls 0.2 s into the
            // second pass, where the car is back at z = 100.
            Assert.Equal(new Vector3(0, 0, 100), player.position);

            // Past the last camera the (only) zone plays again from its first; before the first, from its last.
            Press(game, "ReplayNext");
            Assert.True(cams[1].enabled && !cams[0].enabled);
            Press(game, "ReplayNext");
            Assert.True(cams[0].enabled && !cams[1].enabled);
            Press(game, "ReplayPrev");
            Assert.True(cams[1].enabled && !cams[0].enabled);
            Press(game, "ReplayStop");
            Assert.DoesNotContain(cams, c => c.enabled);
            // Stopping the replay returns the car to where it was when the race finished and gives
            // it back to physics.
            Assert.Equal(new Vector3(0, 0, 499), player.position);
            Assert.False(player.GetComponent<Rigidbody>().isKinematic);
        }

        [Fact]
        public void ZoneCamerasRunOutPastEitherEndWithAllOff()
        {
            Race.Start(Modes.Time);
            GifZone zone = Game.Find<GifZone>("ReplayZone");
            Func<bool[]> on = () => zone.cams.Select(c => c.cam.enabled).ToArray();
            // From all cameras off, two steps turn on the first camera and then the second. A
            // third step runs past the end, turns all of them off and returns false.
            Assert.True(zone.NextCam() && zone.NextCam());
            Assert.Equal(new[] { false, true }, on());
            Assert.False(zone.NextCam());
            Assert.Equal(new[] { false, false }, on());
            // When passed true, a zone whose cameras have run out starts again from the end it
            // went past. PrevCam(true) turns on the last camera, and NextCam(true) turns on the
            // first.
            Assert.True(zone.PrevCam(true));
            Assert.Equal(new[] { false, true }, on());
            Assert.True(zone.PrevCam());
            Assert.False(zone.PrevCam());
            Assert.Equal(new[] { false, false }, on());
            Assert.True(zone.NextCam(true));
            Assert.Equal(new[] { true, false }, on());
        }
    }
}
