// Stand-in for Realistic Car Controller's settings asset (RCC_Settings), extended as the game uses
// it: the GameSettings block of the game's options, the particle and skidmark switches and the
// sound caps. SaveSettings writes them to PlayerPrefs as JSON; Instance reads them back on first
// access, with the defaults below when nothing is saved.
using System;
using UnityEngine;

[Serializable]
public class RCC_Settings
{
    public const string PrefsKey = "RCC_Settings";

    /// <summary>
    /// The game's options, as the settings screen, the tutorial and the garage change them.
    /// </summary>
    [Serializable]
    public class Options
    {
        // Controls
        public int ControlType = 1; // on-screen buttons, as the game's settings asset holds
        public bool AutoGas = false;
        public bool HandbrakeAsBrake = false;
        public bool InverseControl = false;
        public float ControlSens = 1f;
        public float TractionHelperStrength = 0.5f;
        public int DriftSize = 1;
        public bool ABS = true;
        public bool TCS = true;
        public bool ESP = true;

        // Gameplay
        public int CamType = 0;
        public bool CamRotationX = false;
        public bool CamRotationY = false;
        public bool CamRotationZ = false;
        public bool Slomo = true;
        public bool Instructor = true;

        // Graphics
        public bool Flares = true;
        public bool Shadows = true;
        public bool Smoke = true;
        public bool Skidmarks = true;
        public bool Cinematic = false;
        public bool AO = false;
        public bool Bloom = false;
        public bool MotionBlur = false;
        public int AntianalisingType = 1;
        public bool EcoBattery = false;

        // Audio
        public bool Sounds = true;
        public bool Music = true;
    }

    private static RCC_Settings loaded;

    public Options GameSettings = new Options();

    public float maxBrakeSoundVolume = 0.15f;
    public float maxCrashSoundVolume = 0.4f;
    public float maxWindSoundVolume = 0.4f;
    public float maxGearShiftingSoundVolume = 0.5f;

    /// <summary>
    /// The settings, loaded from PlayerPrefs on first access.
    /// </summary>
    public static RCC_Settings Instance
    {
        get
        {
            if (loaded == null)
            {
                loaded = new RCC_Settings();
                string json = PlayerPrefs.GetString(PrefsKey, string.Empty);
                if (json != string.Empty)
                {
                    JsonUtility.FromJsonOverwrite(json, loaded);
                }
            }
            return loaded;
        }
    }

    /// <summary>
    /// The same settings as Instance (RCC names both).
    /// </summary>
    public static RCC_Settings instance
    {
        get { return Instance; }
    }

    /// <summary>
    /// Stored inverted in RCC's name: true means no tire smoke or other particles (GameSettings.Smoke
    /// off).
    /// </summary>
    public bool dontUseAnyParticleEffects
    {
        get { return !GameSettings.Smoke; }
        set { GameSettings.Smoke = !value; }
    }

    /// <summary>
    /// Stored inverted in RCC's name: true means no skidmarks (GameSettings.Skidmarks off).
    /// </summary>
    public bool dontUseSkidmarks
    {
        get { return !GameSettings.Skidmarks; }
        set { GameSettings.Skidmarks = !value; }
    }

    public void SaveSettings()
    {
        PlayerPrefs.SetString(PrefsKey, JsonUtility.ToJson(this));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Forgets the loaded settings, so the next Instance reads PlayerPrefs again (after the prefs
    /// were cleared or replaced, e.g. between tests).
    /// </summary>
    public static void Reload()
    {
        loaded = null;
    }
}
