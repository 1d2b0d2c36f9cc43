using UnityEngine;

/// <summary>
/// Marks a moving obstacle for GifZone to record.
/// </summary>
public class DynamicObstacle : MonoBehaviour
{
}
