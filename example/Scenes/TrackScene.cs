/*
 * Assembles a race track scene from code. Build lays out the sun, spawn groups, waypoint route,
 * trigger zones, police spawner, level manager, camera rig, music and race UI, then hands the
 * filled level to TrackPieces. Points and Zone are the placing helpers that the groups and
 * triggers go through. Car builds one racer template, used both by the police spawner and for the
 * level's car list; the tutorial scene also calls Car and Controller. Other code later looks these
 * objects up by the tags set here (Light, LevelManager, CamFollow, MainCamera, Finish), so those
 * tags must stay.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Example
{
    /// <summary>
    /// The generic track scene, built for every LevelSelect.Levels name: the level with a racing
    /// prefab of each car, the route and its pieces, the police, the camera, the music and the race
    /// screen with its settings.
    /// </summary>
    public static class TrackScene
    {
        public static void Build()
        {
            // Tagged Light because CamFollow.ChangeShadows finds the sun by that tag and switches
            // its shadows between hard and none.
            Kit.Obj("Sun", null, true, "Light").AddComponent<Light>().shadows = LightShadows.Hard;
            // Two spawn slots on the start line at x = -3 and x = 3 (i * 6 - 3 for i = 0, 1); the
            // level gets this array below.
            Transform[] spawns = Points("SpawnPoints", null, 2, i => new Vector3(i * 6 - 3, 0, 0));
            // Four slots at x = -7.5, -2.5, 2.5 and 7.5, eight metres behind the start; only their
            // parent carries the tag.
            Points("CircleRaceSpawnPoints", "CircleRaceSpawnPoints", 4, i => new Vector3(i * 5 - 7.5f, 0, -8));
            // Ten waypoints every 60 m, from z = 0 to z = 540. The container goes on their shared
            // parent, reached through the first point, so count must be at least one.
            RCC_AIWaypointsContainer route = Points("Waypoints", null, 10, i => new Vector3(0, 0, i * 60))[0].parent.gameObject.AddComponent<RCC_AIWaypointsContainer>();
            // Children enumerate in creation order, so the route runs from Waypoints0 to
            // Waypoints9 along +z.
            route.waypoints.AddRange(route.transform.Cast<Transform>());
            Kit.Add<RCC_Skidmarks>("Skidmarks");
            // CarGameManager.OnTriggerEnter checks this tag to report a car finished; the zone
            // sits at z = 500, short of the last waypoint.
            Zone("Finish", 500, "Finish");
            Instructor hint = Zone("Hint", 150).AddComponent<Instructor>();
            hint.angle = 45;
            hint.distance = 80;
            Zone("SlomoZone", 300).AddComponent<SlomoZone>();

            PoliceSpawner police = Kit.Add<PoliceSpawner>("PoliceSpawner");
            // The police car comes from the same Car helper as the racers, with the GTI vehicle.
            police.PoliceCar = Car("PoliceCar", Garage.AwalibleVehicles.GTI).gameObject;
            // Four points alternating between x = -10 and 10 (i % 2 * 20 - 10), at z = 200, 300,
            // 400 and 500.
            police.spawPos = Points("PoliceSpawnPoints", null, 4, i => new Vector3(i % 2 * 20 - 10, 0, 200 + i * 100));

            LevelManager level = Kit.Obj("LevelManager", null, true, "LevelManager").AddComponent<LevelManager>();
            // One racing template per CarSpec entry, named after the spec plus Racing; index 0 is
            // the car that replays a recorded run below.
            level.AwalibleCars = CarSpec.All.Select(c => Car(c.Name + "Racing", c.Name)).ToArray();
            level.spawnPoints = spawns;
            level.pc = police;
            // A track with a recorded run: one car replays it, its recorder's Load and play on as a scene sets them.
            if (File.Exists("Saves/" + SceneManager.GetActiveScene().name + ".ghost"))
            {
                // Instantiate copies the first template, so the template stays unchanged and only
                // the copy's InputRecorder is switched to replay.
                InputRecorder replay = UnityEngine.Object.Instantiate(level.AwalibleCars[0]).GetComponent<InputRecorder>();
                replay.name = "ReplayCar";
                replay.Load = replay.play = true;
            }

            GameObject cam = Kit.Obj("CamFollow", null, true, "CamFollow");
            cam.AddComponent<CamFollow>();
            // The camera is a child of the follow rig, so it rides along when CamFollow moves and
            // turns the parent.
            GameObject main = Kit.Obj("MainCamera", cam.transform, true, "MainCamera");
            main.AddComponent<Camera>();
            main.AddComponent<PostProcessLayer>();

            // The music is kept across scenes: this one plays only when the track starts the game's music.
            AudioManager music = Kit.Add<AudioManager>("AudioManager");
            music.player = music.gameObject.AddComponent<AudioSource>();
            music.player.volume = 0f;
            music.GarageClips = new[] { new AudioClip { name = "Garage1", length = 150 } };
            music.RaceClips = new[] { new AudioClip { name = "Race1", length = 120 }, new AudioClip { name = "Race2", length = 140 } };

            // The race screen wires its bet and camera buttons to the level, so the level must be
            // filled first.
            RaceScreen(level);
            ReplayZone();
            TrackPieces.Build(level);
        }

        /// <summary>
        /// Makes a parent named group, tagged or left untagged when tag is null, and count children
        /// named group plus index, each at world position place(i). Only the children are returned;
        /// their shared .parent is the group.
        /// </summary>
        static Transform[] Points(string group, string tag, int count, Func<int, Vector3> place)
        {
            Transform parent = Kit.Obj(group, null, true, tag).transform;
            Transform[] points = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                points[i] = Kit.Obj(group + i, parent).transform;
                points[i].position = place(i);
            }
            return points;
        }

        /// <summary>
        /// A trigger box centred on the road axis at depth z; tag stays unset when null.
        /// </summary>
        static GameObject Zone(string name, float z, string tag = null)
        {
            GameObject zone = Kit.Obj(name, null, true, tag);
            zone.transform.position = new Vector3(0, 0, z);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            return zone;
        }

        /// <summary>A zone that records the racers and its rolling barrel for the finish screen's replay, seen by two cameras.</summary>
        static void ReplayZone()
        {
            GifZone zone = Zone("ReplayZone", 100).AddComponent<GifZone>();
            zone.cams = new GifZone.ReplayCamera[2];
            for (int i = 0; i < 2; i++)
            {
                Camera cam = Kit.Add<Camera>("ReplayCam" + i, zone.transform);
                cam.enabled = false;
                // Local x = -8 and 8 put the cameras on either side of the road, 4 m up and 10 m
                // past the zone, at world z = 110.
                cam.transform.localPosition = new Vector3(i * 16 - 8, 4, 10);
                // Camera 0 follows hard and camera 1 follows smoothly at speed 5.
                zone.cams[i] = new GifZone.ReplayCamera { cam = cam, followTarget = true, smoothFollow = i == 1, smoothFollowSpeed = 5 };
            }
            // Barrel at (4, 0, 105), inside the replay stretch. A non-trigger collider and a
            // non-kinematic Rigidbody let the cars knock it about.
            GameObject barrel = Kit.Obj("Barrel");
            barrel.transform.position = new Vector3(4, 0, 105);
            barrel.AddComponent<BoxCollider>();
            barrel.AddComponent<Rigidbody>();
            barrel.AddComponent<DynamicObstacle>();
        }

        /// <summary>A racing car prefab: body and trigger colliders, RCC controller and AI, flares, wheels, style parts.</summary>
        internal static CarGameManager Car(string name, Garage.AwalibleVehicles vehicle)
        {
            GameObject car = Kit.Obj(name);
            car.layer = 8;
            car.AddComponent<Rigidbody>();
            car.AddComponent<BoxCollider>();
            car.AddComponent<RCC_CarControllerV3>();
            // The AI starts off. MakeCarBot turns it on through ai.EnableMe, and MakeCarPlayer
            // keeps it off.
            car.AddComponent<RCC_AICarController>().enabled = false;
            CarGameManager racer = car.AddComponent<CarGameManager>();
            racer.Vehicle = vehicle;
            LightSystem lights = Kit.Add<LightSystem>("Lights", car.transform);
            lights.Flares = new[] { Kit.Obj("FlareL", lights.transform), Kit.Obj("FlareR", lights.transform) };
            Material paint = Kit.Material("Paint");
            // Group order must match the CarSettings styling order, because Apply shows child j of
            // Parts[i] only when j equals the i-th styling item.
            string[] groups = { "Bodies", "Hoods", "Roofs", "Spoilers", "Wheels" };
            racer.Parts = groups.Select(g => Kit.Obj(g, car.transform).transform).ToArray();
            // Two parts per group, so each styling index has to be 0 or 1. Any other index leaves
            // every part of that group hidden.
            for (int i = 0; i < groups.Length; i++)
                for (int j = 0; j < 2; j++)
                    Kit.Add<MeshRenderer>(groups[i] + j, racer.Parts[i]).sharedMaterial = paint;
            // The true argument also collects inactive renderers, so both Bodies0 and Bodies1 are
            // painted, whichever one is shown.
            racer.BodyRenderers = racer.Parts[0].GetComponentsInChildren<Renderer>(true);
            racer.WheelRenderers = new Renderer[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject wheel = Kit.Obj("Wheel" + i, car.transform);
                // Even i goes on the left (x = -0.8) and i < 2 at the front (z = 1.3): 0 is
                // front-left, 1 front-right, 2 rear-left, 3 rear-right. Apply later keeps the sign
                // of x and sets its size to tuning[8].
                wheel.transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.3f, i < 2 ? 1.3f : -1.3f);
                wheel.AddComponent<RCC_WheelCollider>();
                racer.WheelRenderers[i] = wheel.AddComponent<MeshRenderer>();
                // Shared here; Apply paints through r.material, which gives each renderer its own
                // material copy at runtime.
                racer.WheelRenderers[i].sharedMaterial = paint;
            }
            // Created inactive; it comes on only when the level calls UseObstacleCollider.
            racer.ObstacleCollider = Kit.Obj("ObstacleCollider", car.transform, false);
            racer.ObstacleCollider.AddComponent<BoxCollider>().isTrigger = true;
            // MakeCarPlayer turns recording on; the replay car sets Load and play instead.
            car.AddComponent<InputRecorder>();
            Engine.MakePrefab(car);
            return racer;
        }

        /// <summary>
        /// Adds a RectTransform so the object lays out as UI under its canvas.
        /// </summary>
        static RectTransform Rect(string name, Transform parent, bool active = true)
        {
            return Kit.Obj(name, parent, active).AddComponent<RectTransform>();
        }

        /// <summary>The race screen; its last child, the start panel, is the one a bet race hides.</summary>
        static void RaceScreen(LevelManager level)
        {
            GameUI ui = Kit.Add<Canvas>("GameUI").gameObject.AddComponent<GameUI>();
            Transform t = ui.transform;
            ui.ResultIcons = new[] { new Sprite(), new Sprite(), new Sprite() };
            ui.ResultIcon = Kit.Picture("ResultIcon", t);
            ui.GameResultText = Kit.Label("ResultText", t, "0");

            Controller(ui);

            // The RPM panel sits inside an inactive DragPanel; MakeCarDrag hands it the player's
            // controller.
            ui.rpmPanel = Kit.Add<RpmPanel>("RpmPanel", Kit.Obj("DragPanel", t, false).transform);
            ui.rpmPanel.Needle = Kit.Picture("Needle", ui.rpmPanel.transform);
            ui.rpmPanel.Gear = Kit.Label("Gear", ui.rpmPanel.transform);
            ui.HealthBar = Kit.Picture("Health", t, false);

            ui.WarningPanel = Rect("InstructorPanel", t, false);
            ui.WarningPanel.gameObject.AddComponent<InstructorPanel>();
            ui.WarningSign = Kit.Picture("Sign", ui.WarningPanel);
            // One named sprite per Instructor.RoadType in enum order, so a road type's integer
            // value indexes its sprite.
            ui.WarningSprites = Enum.GetNames(typeof(Instructor.RoadType)).Select(n => new Sprite { name = n }).ToArray();
            ui.WarningDistance = Kit.Label("Distance", ui.WarningPanel);
            ui.FoulText = Kit.Label("Foul", t);
            ui.FoulText.gameObject.SetActive(false);

            GameObject bet = Kit.Obj("BetUI", t, false);
            CarInfo info = bet.AddComponent<CarInfo>();
            info.tuning = false;
            info.AccelerationSlider = Kit.Slider("Acceleration", bet.transform, 0, 96);
            info.ControlSlider = Kit.Slider("Control", bet.transform, 0, 96);
            info.StabilitySlider = Kit.Slider("Stability", bet.transform, 0, 96);
            // Pass -1 and +1 to the level's ChangeCamTo to step the camera back or forward.
            Kit.Button("PrevCar", bet.transform, level, "ChangeCamTo", -1);
            Kit.Button("NextCar", bet.transform, level, "ChangeCamTo", 1);
            // Each stake button sets the stake on the level and, through a second listener, starts
            // the race, so choosing 100, 500 or 1000 also starts it.
            foreach (int stake in new[] { 100, 500, 1000 })
                Kit.Wire(Kit.Button("Bet" + stake, bet.transform, level, "SetBetMoneyCount", stake).onClick, ui, "StartRace");
            ui.BetUI = bet;

            ui.FinishPanel = Kit.Tween("FinishPanel", t);
            Transform f = ui.FinishPanel.transform;
            ui.FinishTitle = Kit.Label("Title", f);
            ui.Rows = new Transform[4];
            for (int i = 0; i < ui.Rows.Length; i++)
            {
                ui.Rows[i] = Kit.Obj("Row" + i, f).transform;
                Kit.Label("Name", ui.Rows[i]);
                Kit.Label("Result", ui.Rows[i]);
                Kit.Picture("Icon", ui.Rows[i]);
                Kit.Label("Winner", ui.Rows[i], "★");
            }
            ui.MoneyText = Kit.Label("Money", f);
            ui.XPText = Kit.Label("XP", f);
            ui.DriftBonusText = Kit.Label("DriftBonus", f);
            ui.BoostBadge = Kit.Obj("Booster", f);
            Kit.Button("GarageButton", f, ui, "BackToGarage");
            ui.GhostButton = Kit.Button("KeepGhost", f, ui, "SaveGhost").gameObject;
            ui.ReplayButtons = Kit.Obj("Replay", f);
            Kit.Button("ReplayPrev", ui.ReplayButtons.transform, ui, "ChangeReplayCam", -1);
            Kit.Button("ReplayNext", ui.ReplayButtons.transform, ui, "ChangeReplayCam", 1);
            Kit.Button("ReplayStop", ui.ReplayButtons.transform, ui, "StopReplay");

            ui.settings = Example.SettingsScreen.Build(t);
            ui.Fade = Kit.Tween("Fade", t, true);
            // The fade is a black image.
            ui.Fade.gameObject.AddComponent<Image>().color = Color.black;
            ui.SlomoFade = Kit.Tween("SlomoFade", t);
            ui.SlomoFade.gameObject.AddComponent<Image>();
            // This must stay the canvas's last child, because a bet race finds the start panel by
            // that position; new panels go before it.
            ui.StartPanel = Kit.Obj("StartPanel", t);
            Kit.Button("StartButton", ui.StartPanel.transform, ui, "StartRace");
        }

        /// <summary>The on-screen controls: steering buttons, pedals and tilt.</summary>
        internal static void Controller(GameUI ui)
        {
            // The tutorial scene builds the same controls on its own GameUI through this method.
            ui.controller = Rect("Controller", ui.transform);
            ui.SteerButtons = Axis("Steer", ui.controller, true, "Left", "Right");
            ui.Pedals = Axis("Pedals", ui.controller, false, "Brake", "Gas");
            // Found by name, so the plus button of the pedal axis must stay called Gas.
            ui.GasButton = ui.Pedals.Find("Gas").gameObject;
            ui.Tilt = Kit.Add<AccelerometerInput>("Tilt", ui.controller);
            ui.Tilt.enabled = false;
        }

        /// <summary>An AxisUpdate holder with its two touch buttons, the second one positive.</summary>
        static RectTransform Axis(string name, Transform parent, bool horizontal, string minus, string plus)
        {
            RectTransform holder = Rect(name, parent);
            AxisUpdate axis = holder.gameObject.AddComponent<AxisUpdate>();
            axis.isHorizontalAxis = horizontal;
            axis.speed = 3;
            foreach (string b in new[] { minus, plus })
            {
                AxisTouchButton button = Kit.Add<AxisTouchButton>(b, holder);
                button.axisName = horizontal ? "Horizontal" : "Vertical";
                // Compared by name: the button named plus reads 1 and the other reads -1, on
                // Horizontal for steering and Vertical for pedals.
                button.axisValue = b == plus ? 1 : -1;
            }
            return holder;
        }
    }
}
