// Stand-in for Realistic Car Controller's wheel (RCC_WheelCollider): the wheel's model and the
// suspension values the game tunes; nothing is simulated.
using UnityEngine;

public class RCC_WheelCollider : MonoBehaviour
{
    /// <summary>
    /// The wheel's visible model.
    /// </summary>
    public Transform wheelModel;

    public float suspensionDistance = 0.2f;
    public float suspensionSpring = 35000f;
    public float suspensionDamper = 2000f;

    private void Awake()
    {
        if (wheelModel == null)
        {
            wheelModel = transform;
        }
    }
}
