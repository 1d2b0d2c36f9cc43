/*
 * Sets the body's local height between MaxSuspensions at pos 0 and MinSuspensions at pos equal to
 * steps; with 0.5, 0.1 and steps 4, pos 1 gives y 0.4.
 */
using UnityEngine;

public class MainBody : MonoBehaviour
{
    public float MaxSuspensions;
    public float MinSuspensions;

    public void ChangeSuspensionLevel(int pos, int steps)
    {
        transform.localPosition= new Vector3(
            transform.localPosition.x, 
            MaxSuspensions-((MaxSuspensions-MinSuspensions)/steps*pos),
            transform.localPosition.z);
    }
}
