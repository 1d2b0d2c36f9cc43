using UnityEngine;

/// <summary>
/// The garage's car carousel.
/// </summary>
public class CarouselToggler : MonoBehaviour
{
}
