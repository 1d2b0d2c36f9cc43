/*
 * Spins the object each frame about rotationAxis, at rotationSpeed degrees per second through
 * Time.deltaTime.
 */
using UnityEngine;

public class PivotRotation2 : MonoBehaviour
{
    public Vector3 rotationAxis = Vector3.up;
    public float rotationSpeed = 1f;

    void Update()
    {
        transform.Rotate(rotationAxis * rotationSpeed * Time.deltaTime);
    }
}
