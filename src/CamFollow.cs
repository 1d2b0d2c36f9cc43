using UnityEngine;

/// <summary>
/// The race camera (tag CamFollow): follows a racer with the chosen view.
/// </summary>
public class CamFollow : MonoBehaviour
{
    /// <summary>
    /// Settings store the view as its index (GameSettings.CamType); labels NFSCam, HoodCam,
    /// HighCam, RetroCam.
    /// </summary>
    public enum CameraType
    {
        Classic, Hood, High, Retro
    }

    /// <summary>
    /// The camera's place behind the racer for each view, in the CameraType order.
    /// </summary>
    public Vector3[] Offsets =
    {
        new Vector3(0f, 2.5f, -6f), new Vector3(0f, 1.1f, 0.4f), new Vector3(0f, 7f, -10f), new Vector3(0f, 3.5f, -8f)
    };

    public float SmoothSpeed = 5f;

    /// <summary>
    /// Time scale while a slow-motion zone runs.
    /// </summary>
    public float SlomoScale = 0.3f;

    private Transform target;
    private Vector3 offset;
    private bool smooth;
    private bool swayX, swayY, swayZ;

    private void Start()
    {
        ChangeShadows(RCC_Settings.Instance.GameSettings.Shadows);
    }

    public void StartFollow(GameObject target, bool smooth)
    {
        this.target = target.transform;
        this.smooth = smooth;
    }

    /// <summary>
    /// Takes the view's place and the dynamic camera axes of the settings (the camera leans with the
    /// car on X and Z, and turns after it smoothly on Y), and sets the racers' flares for the view.
    /// </summary>
    public void ChangeView(CameraType type, bool smooth)
    {
        offset = Offsets[(int)type];
        this.smooth = smooth;
        RCC_Settings.Options options = RCC_Settings.Instance.GameSettings;
        swayX = options.CamRotationX;
        swayY = options.CamRotationY;
        swayZ = options.CamRotationZ;
        LevelManager lm = FindObjectOfType<LevelManager>();
        if (lm != null)
        {
            lm.SetupFlares((int)type);
        }
    }

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        Vector3 car = target.eulerAngles;
        Quaternion rotation = Quaternion.Euler(swayX ? car.x : 0f, car.y, swayZ ? car.z : 0f);
        if (swayY)
        {
            rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * SmoothSpeed);
        }
        Vector3 position = target.position + rotation * offset;
        transform.position = smooth ? Vector3.Lerp(transform.position, position, Time.deltaTime * SmoothSpeed) : position;
        transform.rotation = rotation;
    }

    /// <summary>
    /// The scene's sun (tag Light) casts hard shadows or none.
    /// </summary>
    public void ChangeShadows(bool use)
    {
        GameObject.FindGameObjectWithTag("Light").GetComponent<Light>().shadows = use ? LightShadows.Hard : LightShadows.None;
    }

    public void ChangeSlomoState(bool slomo, EasyTween fade)
    {
        Time.timeScale = slomo ? SlomoScale : 1f;
        if (fade.IsObjectOpened() != slomo)
        {
            fade.OpenCloseObjectAnimation();
        }
    }
}
