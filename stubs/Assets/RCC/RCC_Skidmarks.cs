// Stand-in for Realistic Car Controller's skidmarks manager (RCC_Skidmarks): the scene object the
// race switches on and off; no marks are drawn.
using UnityEngine;

public class RCC_Skidmarks : MonoBehaviour
{
}
