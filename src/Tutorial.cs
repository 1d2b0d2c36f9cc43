/*
 * Runs the driving tutorial scene and the settings panel that goes with it. When the start flag is
 * set, Start prepares the player car for testing, records that the tutorial was shown, picks the
 * interface language and begins a frame-rate check that may turn anti-aliasing off. Update hides
 * the intro once the player presses the gas. Trigger entries then open the controls panel or show
 * the finish screen. The public setters, called from UI controls, write into the shared
 * RCC_Settings game settings and refresh the car or camera where needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public bool start, control, finish;
    public CarGameManager player;
    public EasyTween Controls,Intro,Finish,FastSettings;
    public GameUI gameUI;
    private bool settingsIsOpened;
    private bool finished;
    private RCC_Settings settings;
    /// <summary>
    /// Anti-aliasing is switched on first so the measurement reflects the costlier setting; it is
    /// only ever lowered afterwards.
    /// </summary>
    IEnumerator FPS()
    {
        settings.GameSettings.AntianalisingType = 1;
        QualitySettings.antiAliasing = 2;
        
        // Waits three seconds before sampling, likely so scene loading does not drag down the
        // average.
        yield return new WaitForSeconds(3);
        float fps = 0f;
        float deltaTime = 0.0f;

        float t=3;
        List<float> fpsarray=new List<float>();
        while (t > 0)
        {
            // Takes one instantaneous frame-rate sample per frame until about three seconds of
            // frame time have passed, so the sample count depends on the frame rate itself.
            fps =1/Time.deltaTime;
            fpsarray.Add(fps);
            t -= Time.deltaTime;
            yield return null;
        }
        fps = 0;
        string str = string.Empty;
        for (int i = 0; i < fpsarray.Count; i++)
        {
            fps += fpsarray[i];
            str += fpsarray[i] + "\n";
        }
        // Averages the per-frame samples; for example, frames of 0.025 s each give 40, which is
        // below 45 and turns anti-aliasing off.
        fps = fps / fpsarray.Count;
        if (fps<45)
        {
            settings.GameSettings.AntianalisingType=0;
            QualitySettings.antiAliasing = 0;
        }
    }
    public void SetControlSens(float s)
    {
        settings.GameSettings.ControlSens = s;
    }
    public void ESP(bool use)
    {
        settings.GameSettings.ESP = use;
        GameObject.FindGameObjectWithTag("Player").GetComponentInParent<RCC_CarControllerV3>().SetupCarSystems();
    }
    public void ABS(bool use)
    {
        settings.GameSettings.ABS = use;
        GameObject.FindGameObjectWithTag("Player").GetComponentInParent<RCC_CarControllerV3>().SetupCarSystems();
    }
    public void TCS(bool use)
    {
        settings.GameSettings.TCS = use;
        GameObject.FindGameObjectWithTag("Player").GetComponentInParent<RCC_CarControllerV3>().SetupCarSystems();
    }

    // Use this for initialization
    private void Start()
    {
        if (start)
        {
            // The settings asset is fetched here, and the setters below read and write it.
            settings = RCC_Settings.Instance;
            player.InitForTesting(true);
            Camera.main.GetComponentInParent<CamFollow>().ChangeView(CamFollow.CameraType.Classic, false);
            player.carController.AllowOffroad = false;
            player.UseObstacleCollider();

            StartCoroutine(FPS());
            PlayerPrefs.SetString("Tutorial", "1");
            // Russian, Belarusian and Ukrainian system languages get the Russian text; every other
            // language gets English.
            if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Belarusian || Application.systemLanguage == SystemLanguage.Ukrainian)
            {
                SmartLocalization.LanguageManager.Instance.ChangeLanguage("ru");
            }
            else
            {
                SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
            }
            Intro.PlayAnimationWithDelay(0.5f);
        }
    }
    public void LoadLevel()
    {
        SceneManager.LoadScene("Garage");
    }
    public void StartGame()
    {
        player.carController.canControl = true;
    }
    /// <summary>
    /// Works as a toggle driven by settingsIsOpened. When the panel is closed, this call freezes
    /// the car and opens it. When it is open, this call restores control, re-enables the control
    /// trigger and reapplies the on-screen controls.
    /// </summary>
    public void ShowSettings()
    {
        player.carController.canControl = settingsIsOpened;
        Controls.OpenCloseObjectAnimation();
        control = settingsIsOpened;
        if (player.carController.canControl)
        {
            gameUI.ApplyControls();
        }
        settingsIsOpened = !settingsIsOpened;
    }
    public void SetDriftSize(float d)
    {
        settings.GameSettings.DriftSize = (int)d;
    }
    private void OnTriggerEnter(Collider c)
    {
        // The first qualifying entry on layer 26 disables this collider and opens the controls
        // panel. It also sets settingsIsOpened so that the next ShowSettings call acts as a close.
        if (control && c.gameObject.layer == 26)
        {
            GetComponent<Collider>().enabled = false;
            settingsIsOpened = true;
            player.carController.canControl = false;
            Controls.PlayAnimationWithDelay(1);
            control = false;
            FastSettings.PlayAnimationWithDelay(1.5f);
        }
        else if (!finished && finish && c.gameObject.layer == 26)
        {
            finished = true;
            player.carController.canControl = false;
            Finish.PlayAnimationWithDelay(0.1f);
            print("finished");
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // The first gas input above 0.1 ends the intro phase, so the intro animation is closed
        // just once.
        if (start && player.carController.gasInput > .1f)
        {
            start = false;
            Intro.OpenCloseObjectAnimation();
        }
    }
    public void InverseControlPreview(RectTransform right, RectTransform left, bool isOn)
    {
        // Insets one preview area by 250 units from the inner edge and swaps which side is inset,
        // mirroring the layout when inversion is on.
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
    }
    public void UseAutoGas(bool use)
    {
        settings.GameSettings.AutoGas = use;
    }
    public void UseHandbrake(bool use)
    {
        settings.GameSettings.HandbrakeAsBrake = use;
    }
    public void ControlsWasChanged()
    {
        // Forces control type 1 before rebuilding the car systems and reapplying the on-screen
        // controls, so a changed layout always ends up on that type.
        settings.GameSettings.ControlType = 1;
        GameObject.FindGameObjectWithTag("Player").GetComponentInParent<RCC_CarControllerV3>().SetupCarSystems();
        player.lm.gameUI.ApplyControls();
    }
    /// <summary>
    /// Stores the flag and then runs the full control refresh above.
    /// </summary>
    public void Inverse(bool isOn)
    {
        settings.GameSettings.InverseControl = isOn;
        ControlsWasChanged();
    }
    public void DynamicCameraY(bool value)
    {
        settings.GameSettings.CamRotationY = value;
        Camera.main.GetComponentInParent<CamFollow>().ChangeView((CamFollow.CameraType)settings.GameSettings.CamType, false);
    }
    public Text CamTypeText;
    public void ChangeCamType(float type)
    {

        // The slider value is truncated, so 2.7 selects camera type 2.
        int c = (int)type;
        settings.GameSettings.CamType = c;
        Camera.main.GetComponentInParent<CamFollow>().ChangeView((CamFollow.CameraType)c, false);
        switch (c)
        {
            case (int)CamFollow.CameraType.Classic:
                CamTypeText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("NFSCam");
                break;
            case (int)CamFollow.CameraType.Hood:
                CamTypeText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("HoodCam");
                break;
            case (int)CamFollow.CameraType.High:
                CamTypeText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("HighCam");
                break;
            case (int)CamFollow.CameraType.Retro:
                CamTypeText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("RetroCam");
                break;
            // Any other value changes the view but leaves the label text as it was.
            default:
                break;
        }
    }
}
