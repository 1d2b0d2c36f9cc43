using UnityEngine;

/// <summary>
/// The car's headlight flares, set up for a camera mode (4 in the garage).
/// </summary>
public class LightSystem : MonoBehaviour
{
    public void SetupFlares(int camMode)
    {
    }
}
