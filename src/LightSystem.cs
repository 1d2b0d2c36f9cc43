using UnityEngine;

/// <summary>
/// The car's headlight flares, set up for a camera mode (4 in the garage).
/// </summary>
public class LightSystem : MonoBehaviour
{
    public GameObject[] Flares = new GameObject[0];

    /// <summary>
    /// From the hood camera the car's own flares would cover the view: they are shown in every
    /// other mode.
    /// </summary>
    public void SetupFlares(int camMode)
    {
        foreach (GameObject flare in Flares)
        {
            flare.SetActive(camMode != (int)CamFollow.CameraType.Hood);
        }
    }
}
