using UnityEngine;

/// <summary>
/// The drag race RPM panel: shows the watched car's engine.
/// </summary>
public class RpmPanel : MonoBehaviour
{
    public RCC_CarControllerV3 vehicle;
}
