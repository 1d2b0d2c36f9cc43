/*
 * On Start and on each FixShake call, waits one physics step, turns the Rigidbody's interpolation
 * off, waits another step, and then sets it to Interpolate. It does nothing when the object has no
 * Rigidbody.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Hood Camera.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Camera/Hood Camera")]
public class RCC_HoodCamera : MonoBehaviour
{

    void Start()
    {

        StartCoroutine("FixShakeDelayed");

    }

    /// <summary>
    /// Fixes shaking by setting rigidbody's interpolation property.
    /// </summary>
    public void FixShake()
    {

        StartCoroutine("FixShakeDelayed");

    }

    IEnumerator FixShakeDelayed()
    {

        if (!GetComponent<Rigidbody>()) yield break;

        // Both changes wait for fixed updates, so interpolation is off for one physics step and
        // always ends as Interpolate.
        yield return new WaitForFixedUpdate();
        GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;

        yield return new WaitForFixedUpdate();
        GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;

    }

}
