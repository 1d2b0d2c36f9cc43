/*
 * Backs the settings panel. Each UI handler writes its choice into the shared
 * RCC_Settings.GameSettings, switches the matching post effect in the effects profile where there
 * is one, and marks the graphics, gameplay or control group as changed. Init must run first: it
 * resolves the language, caches RCC_Settings.Instance and, outside the garage, the LevelManager,
 * then copies the stored values into the controls. ChangeSettingsState(true) clears the change
 * flags. ChangeSettingsState(false) saves, rebuilds camera depth modes through CheckEffects and
 * reapplies only the changed groups to the level or the garage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    RCC_Settings settings;

    /// <summary>
    /// Profile whose Bloom, AmbientOcclusion, MotionBlur and ColorGrading entries the handlers
    /// switch on and off; CheckEffects reads the same entries back.
    /// </summary>
    public UnityEngine.Rendering.PostProcessing.PostProcessProfile effects;

    public Toggle AntianalisingT;
    public Toggle SmokeT;
    public Toggle SkidmarksT;
    public Toggle SoundsT;
    public Toggle MusicT;
    public Toggle StylizeT;
    public Toggle ABST;
    public Toggle TCST;
    public Toggle ESPT;
    public Toggle SlomoT;
    public Toggle YCamT;
    public Toggle MotionBlurT;
    public Toggle SSAOT;
    public Toggle BloomT;
    public Toggle FlaresT;
    public Toggle ShadowsT;

    /// <summary>
    /// Indexed by the Language enum value, so element 0 is English and element 1 is Russian; Init
    /// turns on the one for the resolved language.
    /// </summary>
    public Toggle[] langGroup;
    public GameObject EnterVKButton;
    public GameObject EnterFBButton;
    public GameObject LogoutButton;

    public GameObject CamRotation;

    public Slider GifQ;

    public Slider SteerSens;
    public Slider CamType;
    public Slider AntialiasingType;
    public Slider DriftType;
    public Slider TractionHelper;
    public Toggle[] ControlTypes;
    public GameObject CustomizeControlBtn;
    /// <summary>
    /// True when the panel lives in the garage; then Init looks up no LevelManager, lm stays null,
    /// and the level-only paths are skipped.
    /// </summary>
    public bool InGarage = false;

    public enum Language
    {
        English,
        Russian
    }
    /// <summary>
    /// Set by the two language handlers and saved by name under GameLanguage when the panel closes.
    /// </summary>
    Language gameLanguage;

    public GameObject VK;
    public GameObject vkShare;
    public GridLayoutGroup shareGroup;


    /// <summary>
    /// Stores the flag; in a level the LevelManager rechecks flares at once, while the garage does
    /// it on close through Garage.CheckFlares.
    /// </summary>
    public void SwitchFlares(bool isOn)
    {
        settings.GameSettings.Flares = isOn;
        if (!InGarage)
            lm.CheckFlares();

    }

   


    /// <summary>
    /// Moves the two preview rects 250 units so they trade sides: with isOn, left is inset from its
    /// left edge and right from its right edge; otherwise left is inset from its right edge and
    /// right from its left edge.
    /// </summary>
    public void InverseControlPreview(RectTransform right, RectTransform left, bool isOn)
    {
        if (isOn)
        {
            left.offsetMin = new Vector2(250, 0);
            left.offsetMax = new Vector2(0, 0);

            right.offsetMax = new Vector2(-250, 0);
            right.offsetMin = new Vector2(0, 0);
        }
        else
        {
            left.offsetMin = new Vector2(0, 0);
            left.offsetMax = new Vector2(-250, 0);

            right.offsetMax = new Vector2(0, 0);
            right.offsetMin = new Vector2(250, 0);
        }
    }



    public void SetControlType(int i)
    {
        settings.GameSettings.ControlType = i;
        ControlSettingsWasChanged = true;
    }

    /// <summary>
    /// Control handlers only store the value and raise ControlSettingsWasChanged; on close in a
    /// level the player's car reruns SetupCarSystems.
    /// </summary>
    public void UseAutoGas(bool use)
    {
        settings.GameSettings.AutoGas = use;
        ControlSettingsWasChanged = true;
    }
    public void ChangeTractionHelperStrength(float q)
    {
        settings.GameSettings.TractionHelperStrength = q;
        ControlSettingsWasChanged = true;
    }

    public void ChangeControlSens(float q)
    {
        settings.GameSettings.ControlSens = q;
        ControlSettingsWasChanged = true;
    }

    public void Instructor(bool use)
    {
        settings.GameSettings.Instructor = use;
        GameplaySettingsWasChanged = true;
    }
    public void ABS(bool use)
    {
        settings.GameSettings.ABS = use;
        ControlSettingsWasChanged = true;
    }

    public void ESP(bool use)
    {
        settings.GameSettings.ESP = use;
        ControlSettingsWasChanged = true;
    }

    public void TCS(bool use)
    {
        settings.GameSettings.TCS = use;
        ControlSettingsWasChanged = true;
    }


    public void UseHandbrake(bool use)
    {
        settings.GameSettings.HandbrakeAsBrake = use;
        ControlSettingsWasChanged = true;
    }

    /// <summary>
    /// The stored choice keeps the user's value, but the effect only turns on at shader level 30 or
    /// above; below that bloom stays off while the setting still reads true.
    /// </summary>
    public void UseBloom(bool use)
    {
        settings.GameSettings.Bloom = use;
        UnityEngine.Rendering.PostProcessing.Bloom bloom;
        effects.TryGetSettings(out bloom);
        if (use && SystemInfo.graphicsShaderLevel >=30)
            bloom.active = true;
        else
            bloom.active = false;

        GraphicsSettingsWasChanged = true;
    }

    /// <summary>
    /// On an unsupported device this also forces the stored AO setting to false, so the toggle
    /// reloads as off; besides shader level 30 it needs a depth render texture format.
    /// </summary>
    public void UseAO(bool use)
    {
        settings.GameSettings.AO = use;
        UnityEngine.Rendering.PostProcessing.AmbientOcclusion ao;
        effects.TryGetSettings(out ao);
        if (use && SystemInfo.graphicsShaderLevel >= 30 && (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth)))
        {
            ao.active = true;
        }
        else
        {
            ao.active = false;
            settings.GameSettings.AO = false;
        }
    }

    public void UseStylizedGraphic(bool use)
    {
        settings.GameSettings.Cinematic = use;
        UnityEngine.Rendering.PostProcessing.ColorGrading colorGrading;
        effects.TryGetSettings(out colorGrading);
        if (use && SystemInfo.graphicsShaderLevel >= 30 && SystemInfo.SupportsTextureFormat(TextureFormat.RGBAHalf))
        {
            colorGrading.active = true;
            
        }
        else
        {
            colorGrading.active = false;
           
        }
        GraphicsSettingsWasChanged = true;
    }
    /// <summary>
    /// Besides shader level 30, motion blur needs motion vector support and a depth render texture;
    /// otherwise the effect stays off while the stored choice is kept.
    /// </summary>
    public void useMotionBlur(bool use)
    {
        settings.GameSettings.MotionBlur = use;
        UnityEngine.Rendering.PostProcessing.MotionBlur motionBlur;
        effects.TryGetSettings(out motionBlur);
        if (use && SystemInfo.graphicsShaderLevel >= 30 && SystemInfo.supportsMotionVectors && (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth)))
        {
            motionBlur.active = true;
        }
        else
        {
            motionBlur.active = false;
        }
        GraphicsSettingsWasChanged = true;
    }
    public void useAntianalising(bool use)
    {
        GraphicsSettingsWasChanged = true;
        if (InGarage)
            return;
    }
    public void setPhysicsAccuracy(float a)
    {
    }
    /// <summary>
    /// The slider index 0 to 3 is stored as is, then mapped to an MSAA sample count: 0 stays 0, 1
    /// gives 2, 2 gives 4, 3 gives 8. Any other integer passes through unchanged, so 5 would
    /// request 5 samples. The cast truncates, so 2.7 becomes 2 and then 4 samples.
    /// </summary>
    public void setAntialiasing(float a)
    {
       
        int at = (int)a;
        settings.GameSettings.AntianalisingType = at;
        switch (at)
        {
            case 1:
                at = 2;
                break;
            case 2:
                at = 4;
                break;
            case 3:
                at = 8;
                break;
            default:
                break;
        }
        QualitySettings.antiAliasing = at;
            
       
    }

    public void UseRussianLanguage(bool use)
    {
        if (use)
        {
            SmartLocalization.LanguageManager.Instance.ChangeLanguage("ru");
            gameLanguage = Language.Russian;
        }
        
    }

    public void UseEnglishLanguage(bool use)
    {
        if (use)
        {
            SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
            gameLanguage = Language.English;
        }

    }



    /// <summary>
    /// The toggle means use, but RCC_Settings keeps the inverse dontUse flag; in a level the
    /// skidmark flag reaches lm.smm on close.
    /// </summary>
    public void useSmoke(bool use)
    {
        settings.dontUseAnyParticleEffects = !use;
       

    }

    public void useSkidmarks(bool use)
    {
        settings.dontUseSkidmarks = !use;
       

    }

    /// <summary>
    /// In a level the camera applies the change. In the garage the object tagged Light gets hard
    /// shadows or none, and the shadow distance is set to 50 either way.
    /// </summary>
    public void UseShadows(bool use)
    {

        settings.GameSettings.Shadows = use;

        if (!InGarage)
            lm.cam.ChangeShadows(use);
        else
        {
            GameObject.FindGameObjectWithTag("Light").GetComponent<Light>().shadows = use ? LightShadows.Hard : LightShadows.None;
            QualitySettings.shadowDistance = 50f;
        }
    }

    public void useEcoBattary(bool use)
    {


        Application.targetFrameRate = use ? 30 : 60;

        settings.GameSettings.EcoBattery = use;
        
    }

    /// <summary>
    /// 0, 1 and 2 select Beginner, Amateur and Pro, and any other value changes nothing; the choice
    /// goes to GameManager, not to GameSettings.
    /// </summary>
    public void SetDifficult(int d)
    {
        switch (d)
        {
            case 0:
                GameManager.Access.GameDifficult = GameManager.Difficult.Beginner;
                break;
            case 1:
                GameManager.Access.GameDifficult = GameManager.Difficult.Amateur;
                break;
            case 2:
                GameManager.Access.GameDifficult = GameManager.Difficult.Pro;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Stores the slider index and writes the localized camera name into the first child of the
    /// slider's parent; an index outside 0 to 3 is still stored but leaves the label unchanged.
    /// </summary>
    public void ChangeCamType(float type)
    {
        int t = (int)type;
        settings.GameSettings.CamType = t;
        GameplaySettingsWasChanged = true;
        switch (t)
        {
            case 0:
                CamType.transform.parent.GetChild(0).GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("NFSCam");
                break;
            case 1:
                CamType.transform.parent.GetChild(0).GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("HoodCam");
                break;
            case 2:
                CamType.transform.parent.GetChild(0).GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("HighCam");
                break;
            case 3:
                CamType.transform.parent.GetChild(0).GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("RetroCam");
                break;
            default:
                break;
        }
    }

    public void useSlomo(bool use)
    {
        settings.GameSettings.Slomo = use;
        GameplaySettingsWasChanged = true;
    }

    public void DynamicCameraX(bool value)
    {
        settings.GameSettings.CamRotationX = value;
        GameplaySettingsWasChanged = true;
    }

    public void DynamicCameraY(bool value)
    {
        settings.GameSettings.CamRotationY = value;
        GameplaySettingsWasChanged = true;
    }

    public void DynamicCameraZ(bool value)
    {
        settings.GameSettings.CamRotationZ = value;
        GameplaySettingsWasChanged = true;
    }

    /// <summary>
    /// Sound is switched through RCC_Settings' maximum volumes: on sets fixed levels (brake 0.15,
    /// crash and wind 0.4, gear shift 0.5), off zeroes them. In a level every RCC_CarControllerV3
    /// reruns SetupSoundsVol so running cars take the new limits at once.
    /// </summary>
    public void useSounds(bool use)
    {
        settings.GameSettings.Sounds = use;
        if (use)
        {
            settings.maxBrakeSoundVolume = 0.15f;
            settings.maxCrashSoundVolume = 0.4f;

            settings.maxWindSoundVolume = 0.4f;

            settings.maxGearShiftingSoundVolume = 0.5f;

        }
        else
        {
            settings.maxBrakeSoundVolume = 0;
            settings.maxCrashSoundVolume = 0;

            settings.maxWindSoundVolume = 0;

            settings.maxGearShiftingSoundVolume = 0;
        }

        if (!InGarage)
        {
            var cars = FindObjectsOfType<RCC_CarControllerV3>();
            foreach (RCC_CarControllerV3 car in cars)
                car.SetupSoundsVol();
        }


    }

    public void AuthFB()
    {
    }

    public void AuthVK()
    {
    }

    public void Logout()
    {
        SocialManager.Access.Logout();
        EnterFBButton.SetActive(true);
        EnterVKButton.SetActive(true);
        LogoutButton.SetActive(false);
    }

    public void SetDriftSize(float d)
    {
        settings.GameSettings.DriftSize = (int)d;
        ControlSettingsWasChanged = true;
    }

    /// <summary>
    /// Sets each camera's depth texture mode from the active effects: with AO and blur both off it
    /// is Depth if smoke is on and None if not, AO adds DepthNormals, and blur adds MotionVectors.
    /// For example, smoke on, AO on and blur off gives Depth | DepthNormals. If AO, blur, grading
    /// and bloom are all off, the post-process layer is disabled and the command buffers cleared.
    /// </summary>
    public void CheckEffects()
    {
        Camera[] cams = FindObjectsOfType<Camera>();

        UnityEngine.Rendering.PostProcessing.Bloom bloom;
        effects.TryGetSettings(out bloom);
        UnityEngine.Rendering.PostProcessing.AmbientOcclusion ao;
        effects.TryGetSettings(out ao);
        UnityEngine.Rendering.PostProcessing.MotionBlur motionBlur;
        effects.TryGetSettings(out motionBlur);
        UnityEngine.Rendering.PostProcessing.ColorGrading colorGrading;
        effects.TryGetSettings(out colorGrading);

        // Effect state comes from the profile entries' active flags, not from the stored settings,
        // so an effect the device refused counts as off here.
        bool smokeOn = !RCC_Settings.instance.dontUseAnyParticleEffects;

        bool aoOn = ao.active;
        bool motionBlurOn = motionBlur.active;
        bool gradingOn = colorGrading.active;
        bool bloomOn = bloom.active;

        foreach (Camera c in cams)
        {
            // Every camera is expected to carry a PostProcessLayer; it is re-enabled first, so a
            // layer switched off on an earlier pass comes back once effects return.
            var layer = c.GetComponent<UnityEngine.Rendering.PostProcessing.PostProcessLayer>();
            layer.enabled = true;
            if (smokeOn && !aoOn && !motionBlurOn)
            {
                c.depthTextureMode = DepthTextureMode.Depth;
                if (!gradingOn && !bloomOn)
                {
                    layer.enabled = false;
                    c.RemoveAllCommandBuffers();
                }
            }
            else if (aoOn && !motionBlurOn)
            {
                c.depthTextureMode = DepthTextureMode.Depth | DepthTextureMode.DepthNormals;
            }
            else if (!aoOn && motionBlurOn)
            {
                c.depthTextureMode = DepthTextureMode.Depth | DepthTextureMode.MotionVectors;
            }
            else if (aoOn && motionBlurOn)
            {
                c.depthTextureMode = DepthTextureMode.Depth | DepthTextureMode.DepthNormals | DepthTextureMode.MotionVectors;
            }
            else if (!smokeOn && !aoOn && !motionBlurOn)
            {
                c.depthTextureMode = DepthTextureMode.None;
                if (!gradingOn && !bloomOn)
                {
                    layer.enabled = false;
                    c.RemoveAllCommandBuffers();
                }
            }
        }
    }

    /// <summary>
    /// True while the panel is open; ChangeMusicState ignores toggle changes at other times.
    /// </summary>
    bool settingsState = false;
    LevelManager lm;
    /// <summary>
    /// Opening clears the three change flags, so closing reapplies only what was touched during
    /// this visit.
    /// </summary>
    public void ChangeSettingsState(bool open)
    {
        settingsState = open;

        if (open)
        {
            SocialManager.Access.LogEvent("Settings opened");
            GraphicsSettingsWasChanged = false;
            GameplaySettingsWasChanged = false;
            ControlSettingsWasChanged = false;
        }
        else
        {
            settings.SaveSettings();
            PlayerPrefs.SetString("GameLanguage", gameLanguage.ToString());

            SocialManager.Access.LogEvent("Settings closed");

            // Runs on every close, in the level and the garage, before the changed groups are
            // reapplied.
            CheckEffects();
            if (!InGarage)
            {
                lm.smm.enabled = !settings.dontUseSkidmarks;

                if (GraphicsSettingsWasChanged)
                {
                    
                    lm.gameUI.CheckEffectsIsWorking(0.55f);
                }

                // Drag and Bet are excluded: both their cars are bots, so there is no Player-tagged car.
                if (ControlSettingsWasChanged && GameManager.Access.GetSessionSettings().GameMode != GameSessionSettings.GameModes.Drag
                    && GameManager.Access.GetSessionSettings().GameMode != GameSessionSettings.GameModes.Bet)
                {
                    // Needs an object tagged Player with an RCC_CarControllerV3 among its parents.
                    GameObject.FindGameObjectWithTag("Player").GetComponentInParent<RCC_CarControllerV3>().SetupCarSystems();
                    lm.gameUI.ApplyControls();
                }

                if (GameplaySettingsWasChanged)
                {
                    // The stored index is cast straight to CamFollow.CameraType, so the slider
                    // order and the enum order must match.
                    lm.cam.ChangeView((CamFollow.CameraType)settings.GameSettings.CamType, false);
                    Instructor[] instructors = FindObjectsOfType<Instructor>();
                    for(int i = 0; i < instructors.Length; i++)
                    {
                        instructors[i]._collider.enabled = settings.GameSettings.Instructor;
                    }
                    SlomoZone[] Zones = FindObjectsOfType<SlomoZone>();
                    for(int i = 0; i < Zones.Length; i++)
                    {
                        Zones[i].useSlomo = settings.GameSettings.Slomo;
                    }
                }
            }
            else
            {
                // In the garage the flares are rechecked on every close, whatever changed.
                var garage = GameObject.FindGameObjectWithTag("Garage").GetComponent<Garage>();
                garage.CheckFlares();

                if (GraphicsSettingsWasChanged)
                {
                    garage.manager.CheckEffectsIsWorking(0.55f);

                }
            }


        }

    }

    /// <summary>
    /// Change flags for the three groups: handlers set them, opening clears them, closing reads
    /// them.
    /// </summary>
    bool GraphicsSettingsWasChanged = false;
    bool GameplaySettingsWasChanged = false;
    bool ControlSettingsWasChanged = false;

    /// <summary>
    /// Forces all four post effects off in the profile and in the stored settings, unchecks their
    /// toggles, then rebuilds the camera depth modes.
    /// </summary>
    public void DisableEffectTogglers()
    {
        UnityEngine.Rendering.PostProcessing.Bloom bloom;
        effects.TryGetSettings(out bloom);
        UnityEngine.Rendering.PostProcessing.AmbientOcclusion ao;
        effects.TryGetSettings(out ao);
        UnityEngine.Rendering.PostProcessing.MotionBlur motionBlur;
        effects.TryGetSettings(out motionBlur);
        UnityEngine.Rendering.PostProcessing.ColorGrading colorGrading;
        effects.TryGetSettings(out colorGrading);

        ao.active = false;
        motionBlur.active = false;
        colorGrading.active = false;
        bloom.active = false;
        
        settings.GameSettings.AO = false;
        settings.GameSettings.Bloom = false;
        settings.GameSettings.MotionBlur = false;
        settings.GameSettings.Cinematic = false;

        SSAOT.isOn = false;
        StylizeT.isOn = false;
        MotionBlurT.isOn = false;
        BloomT.isOn = false;
        CheckEffects();
    }

    public void Inverse(bool isOn)
    {
        settings.GameSettings.InverseControl = isOn;
        ControlSettingsWasChanged = true;
    }

    public void ChangeMusicState(bool play)
    {
        if (settingsState)
        {
            settings.GameSettings.Music = play;
            AudioManager.Access.ChangeState(play);
        }
    }




    string findLanguageName(Language l)
    {
        return l.ToString();
    }


    /// <summary>
    /// A saved GameLanguage name wins, then a Russian system language, then English; Belarusian and
    /// Ukrainian systems get English too. Without a saved key the default "def" matches neither
    /// name and falls through to the system check.
    /// </summary>
    public void Init()
    {
        

        bool ruLang = false;
        string lang = PlayerPrefs.GetString("GameLanguage", "def");
        if (lang == Language.English.ToString())
        {
            UseEnglishLanguage(true);

        }
        else if (lang == Language.Russian.ToString())
        {
            UseRussianLanguage(true);
            ruLang = true;
        }
        else if (Application.systemLanguage == SystemLanguage.Russian)
        {

            UseRussianLanguage(true);
            ruLang = true;
        }
        else if (Application.systemLanguage == SystemLanguage.Belarusian || Application.systemLanguage == SystemLanguage.Ukrainian)
        {

            ruLang = true;
            UseEnglishLanguage(true);
        }
        else
        {
            UseEnglishLanguage(true);
        }


        langGroup[(int)gameLanguage].isOn = true;

        if (!InGarage)
            lm = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();

        // Must come before the assignments below: setting a toggle or slider value fires its
        // change handler, and those handlers write through settings.
        settings = RCC_Settings.Instance;

        SmokeT.isOn = !settings.dontUseAnyParticleEffects;
        SkidmarksT.isOn = !settings.dontUseSkidmarks;
        SoundsT.isOn = settings.GameSettings.Sounds;
        MusicT.isOn = settings.GameSettings.Music;
        StylizeT.isOn = settings.GameSettings.Cinematic;
        ABST.isOn = settings.GameSettings.ABS;
        ESPT.isOn = settings.GameSettings.ESP;
        TCST.isOn = settings.GameSettings.TCS;
        SteerSens.value = settings.GameSettings.ControlSens;
        TractionHelper.value = settings.GameSettings.TractionHelperStrength;
        MotionBlurT.isOn = settings.GameSettings.MotionBlur;
        YCamT.isOn = settings.GameSettings.CamRotationY;
        SlomoT.isOn = settings.GameSettings.Slomo;
        CamType.value = settings.GameSettings.CamType;
        AntialiasingType.value = settings.GameSettings.AntianalisingType;
        DriftType.value = settings.GameSettings.DriftSize;
        // The stored ControlType must be a valid index into ControlTypes.
        ControlTypes[settings.GameSettings.ControlType].isOn = true;
        SSAOT.isOn = settings.GameSettings.AO;
        BloomT.isOn = settings.GameSettings.Bloom;
        FlaresT.isOn = settings.GameSettings.Flares;
        ShadowsT.isOn = settings.GameSettings.Shadows;
        // Applies the saved antialiasing level to QualitySettings even if the slider assignment
        // above left its value unchanged.
        setAntialiasing(settings.GameSettings.AntianalisingType);
        
    }
    
   

    /// <summary>
    /// Only YES acts: auth_url is read before ResetGame and written back after it, so that one
    /// PlayerPrefs value survives the reset, and then the Logo scene loads.
    /// </summary>
    void DialogAction(MNDialogResult result)
    {
        if (result == MNDialogResult.YES)
        {
            string url = PlayerPrefs.GetString("auth_url", string.Empty);
            GameManager.Access.ResetGame();
            PlayerPrefs.SetString("auth_url", url);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Logo");
        }
       
    }

    public void ResetAll()
    {
        MNPopup pop =  new MNPopup(SmartLocalization.LanguageManager.Instance.GetTextValue("Reset all"),SmartLocalization.LanguageManager.Instance.GetTextValue("ResetAllInfo"));
        pop.AddAction(SmartLocalization.LanguageManager.Instance.GetTextValue("Yes"), delegate () {
            DialogAction(MNDialogResult.YES);
        });
        pop.AddAction(SmartLocalization.LanguageManager.Instance.GetTextValue("No"), delegate () {
            DialogAction(MNDialogResult.NO);
        });
        pop.AddDismissListener(delegate () {
            Debug.Log("dismiss listener");
        });
        pop.Show();
    }

}
