/*
 * Sways the object along axis around its starting local position by a sine of game time; Awake
 * stores that start before the first move, so each frame recomputes from it without drift.
 */
using UnityEngine;

public class CursorOscillation : MonoBehaviour
{
    Vector3 initialLocalPos;
    public Vector3 axis = Vector3.right;
    public float speed = 1f;
    public float amplitude = 1f;
    public float offset = 1f;
    void Awake()
    {
        initialLocalPos = transform.localPosition;
        Oscillate();
    }

    void Start()
    {
        Oscillate();
    }

    void Update()
    {
        Oscillate();
    }

    void Oscillate()
    {
        transform.localPosition = initialLocalPos + (axis * offset) + (axis * Mathf.Sin(Time.time * speed) * amplitude);
    }
}
