/*
 * Waits until the end of the first frame after the component starts, then triggers the assigned
 * tween's open/close animation once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateOnEnable : MonoBehaviour
{
    public EasyTween EasyTweenStart;
    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        EasyTweenStart.OpenCloseObjectAnimation();
    }
}
