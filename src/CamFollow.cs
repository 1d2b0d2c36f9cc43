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

    public void StartFollow(GameObject target, bool smooth)
    {
    }

    public void ChangeView(CameraType type, bool smooth)
    {
    }

    public void ChangeShadows(bool use)
    {
    }

    public void ChangeSlomoState(bool slomo, EasyTween fade)
    {
    }
}
