using UnityEngine;

/// <summary>
/// Marker holding the speed AI vehicles aim for inside the zone.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zone")]
public class RCC_AIBrakeZone : MonoBehaviour
{

    /// <summary>
    /// Target speed when entering this zone.
    /// </summary>
    public float targetSpeed = 50f;
    
}
