/*
 * Builds the first-launch tutorial scene: a sun, a camera rig, a level manager left unset, one
 * copy of the first CarSpec car on its own layer, and the race controls from TrackScene. Three
 * Tutorial objects sit on the road at z = 0, 100 and 250, all pointing at that car and GameUI; the
 * two past the start are triggers. The settings controls call handlers on the starting Tutorial.
 * The checkpoint owns the panels those controls live in, and the finish owns the panel that leads
 * back to the garage.
 */
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Example
{
    /// <summary>
    /// The Tutorial scene of the first launch: a short road with the tutorial car and the race
    /// screen's controls (the level stays idle). Three Tutorials: the starting one (intro, the
    /// settings' handlers), the control settings checkpoint and the finish back to the garage.
    /// </summary>
    public static class TutorialScene
    {
        /// <summary>The layer of the tutorial car, the one its checkpoints meet.</summary>
        const int CarLayer = 26;

        public static void Build()
        {
            Kit.Obj("Sun", null, true, "Light").AddComponent<Light>();
            Kit.Add<RCC_Skidmarks>("Skidmarks");
            Kit.Obj("LevelManager", null, true, "LevelManager").AddComponent<LevelManager>();
            GameObject cam = Kit.Obj("CamFollow", null, true, "CamFollow");
            cam.AddComponent<CamFollow>();
            Kit.Obj("MainCamera", cam.transform, true, "MainCamera").AddComponent<Camera>();
            // Car builds a template, and Instantiate makes the copy that drives. The rename drops
            // Unity's (Clone) suffix, and only the root object moves to CarLayer.
            CarGameManager car = Object.Instantiate(TrackScene.Car("TutorialCar", CarSpec.All[0].Name));
            car.name = "TutorialCar";
            car.gameObject.layer = CarLayer;

            GameUI ui = Kit.Add<Canvas>("GameUI").gameObject.AddComponent<GameUI>();
            Transform t = ui.transform;
            TrackScene.Controller(ui);
            // Links each AxisUpdate to the two touch buttons that Axis created under it.
            foreach (AxisUpdate axis in ui.controller.GetComponentsInChildren<AxisUpdate>())
                axis.Buttons = axis.GetComponentsInChildren<AxisTouchButton>();

            Tutorial main = Part("Tutorial", car, ui, 0);
            main.start = true;
            main.Intro = Panel("Intro", t, "TutorialIntro");

            Tutorial checkpoint = Part("ControlCheckpoint", car, ui, 100);
            checkpoint.control = true;
            Transform controls = (checkpoint.Controls = Panel("Controls", t, "Settings")).transform;
            ToggleGroup types = Kit.Add<ToggleGroup>("ControlTypes", controls);
            for (int i = 0; i < 3; i++)
                Kit.Wire(Kit.Toggle("Control" + i, types.transform, null, null, types, i == RCC_Settings.Instance.GameSettings.ControlType).onValueChanged, main, "SetControlType", i);
            Kit.Toggle("AutoGas", controls, main, "UseAutoGas");
            Kit.Toggle("Handbrake", controls, main, "UseHandbrake");
            Kit.Toggle("Inverse", controls, main, "Inverse");
            Transform fast = (checkpoint.FastSettings = Kit.Tween("FastSettings", t)).transform;
            Slider(fast, "SteerSens", 0.5f, 2f, 1f, main, "SetControlSens");
            foreach (string aid in new[] { "ABS", "TCS", "ESP" })
                Kit.Toggle(aid, fast, main, aid, null, true);
            Kit.Toggle("CamY", fast, main, "DynamicCameraY");
            Slider(fast, "DriftType", 0, 2, 1, main, "SetDriftSize").wholeNumbers = true;
            // The range 0 to 3 covers the four CamFollow views and starts at 0, Classic.
            Slider(fast, "CamType", 0, 3, 0, main, "ChangeCamType").wholeNumbers = true;
            main.CamTypeText = Kit.Label("CamTypeName", fast);
            // Done calls the checkpoint's ShowSettings and also toggles the quick settings tween
            // open or closed.
            Button done = Kit.Button("Done", controls, checkpoint, "ShowSettings");
            Kit.Wire(done.onClick, checkpoint.FastSettings, "OpenCloseObjectAnimation");

            Tutorial finish = Part("TutorialFinish", car, ui, 250);
            finish.finish = true;
            // The start and finish Tutorials share one finish panel.
            main.Finish = finish.Finish = Panel("FinishPanel", t, "TutorialFinish");
            Kit.Button("GarageButton", finish.Finish.transform, finish, "LoadLevel");
        }

        /// <summary>A Tutorial of the car on its own object; past the start it is a trigger on the road.</summary>
        static Tutorial Part(string name, CarGameManager car, GameUI ui, float z)
        {
            GameObject go = Kit.Obj(name);
            go.transform.position = new Vector3(0, 0, z);
            // Only parts past the start (z > 0) get a trigger; the starting part at z = 0 works
            // without the car driving into it.
            if (z > 0)
                go.AddComponent<BoxCollider>().isTrigger = true;
            Tutorial part = go.AddComponent<Tutorial>();
            part.player = car;
            part.gameUI = ui;
            return part;
        }

        /// <summary>A slider left at the option's starting value.</summary>
        static Slider Slider(Transform parent, string name, float min, float max, float value, Tutorial target, string method)
        {
            Slider slider = Kit.Slider(name, parent, min, max);
            // The value is set before the listener is added, so the starting value calls no
            // handler. Setting wholeNumbers afterwards changes nothing, since every starting value
            // passed is already whole.
            slider.value = value;
            Kit.Wire(slider.onValueChanged, target, method);
            return slider;
        }

        static EasyTween Panel(string name, Transform parent, string key)
        {
            EasyTween panel = Kit.Tween(name, parent);
            // The panel's text comes from the localization key, not from a fixed string.
            Kit.Label("Text", panel.transform).gameObject.AddComponent<LocalizedText>().localizedKey = key;
            return panel;
        }
    }
}
