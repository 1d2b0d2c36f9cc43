/*
 * Builds the settings window on a canvas and returns its Settings component with every control
 * wired. The window is a closed EasyTween panel. A toggle on the canvas both runs the tween's
 * OpenCloseObjectAnimation and calls ChangeSettingsState, and the close button inside switches
 * that toggle off. A post-process profile is made with its four effects inactive. The Toggles
 * table, the language and control-type groups, two sliders and three stepped sliders are then
 * added under the window.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The settings window both the garage and the race screen hold, opened and closed by its toggle.</summary>
    public static class SettingsScreen
    {
        /// <summary>Toggles: object, handler and Settings field; "+" is on in the saved scene.</summary>
        static readonly string[] Toggles =
        {
            "-Antialiasing:useAntianalising:AntianalisingT", "+Smoke:useSmoke:SmokeT", "+Skidmarks:useSkidmarks:SkidmarksT",
            "+Sounds:useSounds:SoundsT", "+Music:ChangeMusicState:MusicT", "-Stylize:UseStylizedGraphic:StylizeT",
            "+ABS:ABS:ABST", "+TCS:TCS:TCST", "+ESP:ESP:ESPT", "+Slomo:useSlomo:SlomoT", "-CamY:DynamicCameraY:YCamT",
            "-MotionBlur:useMotionBlur:MotionBlurT", "-SSAO:UseAO:SSAOT", "-Bloom:UseBloom:BloomT",
            "+Flares:SwitchFlares:FlaresT", "+Shadows:UseShadows:ShadowsT", "-CamX:DynamicCameraX", "-CamZ:DynamicCameraZ",
            "-AutoGas:UseAutoGas", "-Handbrake:UseHandbrake", "+Instructor:Instructor", "-Inverse:Inverse", "-Eco:useEcoBattary"
        };

        public static Settings Build(Transform canvas)
        {
            EasyTween window = Kit.Tween("SettingsWindow", canvas);
            Transform w = window.transform;
            Settings s = window.gameObject.AddComponent<Settings>();
            Toggle open = Kit.Toggle("SettingsToggle", canvas, window, "OpenCloseObjectAnimation");
            Kit.Wire(open.onValueChanged, s, "ChangeSettingsState");
            // The close button calls the toggle's isOn setter with false, which raises
            // onValueChanged, so closing goes through the same two listeners as unticking the
            // toggle.
            Kit.Button("SettingsClose", w, open, "set_isOn", false);
            s.effects = ScriptableObject.CreateInstance<PostProcessProfile>();
            s.effects.AddSettings<Bloom>().active = false;
            s.effects.AddSettings<AmbientOcclusion>().active = false;
            s.effects.AddSettings<MotionBlur>().active = false;
            s.effects.AddSettings<ColorGrading>().active = false;
            foreach (string entry in Toggles)
            {
                // The first character is the start state and the rest splits on colons.
                // "-CamX:DynamicCameraX" gives an off toggle named CamX that calls DynamicCameraX
                // and fills no field. "+Smoke:useSmoke:SmokeT" starts on and is also stored in
                // Settings.SmokeT.
                string[] p = entry.Substring(1).Split(':');
                Toggle t = Kit.Toggle(p[0], w, s, p[1], null, entry[0] == '+');
                // GetField finds only public instance fields; if it cannot find the name it yields
                // null, and SetValue then throws.
                if (p.Length > 2)
                    typeof(Settings).GetField(p[2]).SetValue(s, t);
            }
            ToggleGroup languages = Kit.Add<ToggleGroup>("Languages", w);
            // Both language toggles start off and share one group.
            s.langGroup = new[]
            {
                Kit.Toggle("English", languages.transform, s, "UseEnglishLanguage", languages),
                Kit.Toggle("Russian", languages.transform, s, "UseRussianLanguage", languages)
            };
            ToggleGroup controls = Kit.Add<ToggleGroup>("ControlTypes", w);
            s.ControlTypes = new Toggle[3];
            for (int i = 0; i < s.ControlTypes.Length; i++)
            {
                s.ControlTypes[i] = Kit.Toggle("Control" + i, controls.transform, null, null, controls, i == 0);
                // Each control toggle passes its own index, 0 to 2, to SetControlType. Wiring
                // after creation keeps toggle 0's starting on-state from calling it.
                Kit.Wire(s.ControlTypes[i].onValueChanged, s, "SetControlType", i);
            }
            s.SteerSens = Kit.Slider("SteerSens", w, 0.5f, 2f, s, "ChangeControlSens");
            s.TractionHelper = Kit.Slider("TractionHelper", w, 0f, 1f, s, "ChangeTractionHelperStrength");
            Transform view = Kit.Obj("CamTypeGroup", w).transform;
            Kit.Label("CamTypeName", view);
            s.CamType = Steps("CamType", view, 3, s, "ChangeCamType");
            s.AntialiasingType = Steps("AntialiasingType", w, 3, s, "setAntialiasing");
            s.DriftType = Steps("DriftType", w, 2, s, "SetDriftSize");
            return s;
        }

        /// <summary>
        /// With whole numbers on, a slider runs from 0 to max in unit steps, so CamType and
        /// AntialiasingType have four positions and DriftType has three.
        /// </summary>
        static Slider Steps(string name, Transform parent, int max, Object target, string method)
        {
            Slider slider = Kit.Slider(name, parent, 0, max, target, method);
            slider.wholeNumbers = true;
            return slider;
        }
    }
}
