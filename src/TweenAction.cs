/*
 * Plays an EasyTween on enable, at once or after delay, and can replay it every loopTime seconds
 * while Looping stays true. OnEnable starts both behaviours, and StartLoop and StopLoop switch the
 * loop by hand.
 */
using System.Collections;
using UnityEngine;

public class TweenAction : MonoBehaviour
{
	public EasyTween Tween;

	public bool ActivateOnEnable;

	public bool Looping;

	public float delay;

	public float loopTime = 1f;

	public void StartLoop(float loop)
	{
		Looping = true;
		StartCoroutine(Loop(loop));
	}

	public void StopLoop()
	{
		Looping = false;
		StopCoroutine("Loop");
	}

	private IEnumerator Loop(float time)
	{
		if (delay != 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		WaitForSeconds wait = new WaitForSeconds(time);
		// Clearing Looping ends the loop at its next wake-up, after the current wait finishes.
		while (Looping)
		{
			Tween.OpenCloseObjectAnimation();
			yield return wait;
		}
	}

	private void StartAnimation()
	{
		if (gameObject.activeInHierarchy)
		{
			Tween.OpenCloseObjectAnimation();
		}
	}

	private void OnEnable()
	{
		if (ActivateOnEnable)
		{
			if (delay == 0f)
			{
				Tween.OpenCloseObjectAnimation();
			}
			else
			{
				Invoke("StartAnimation", delay);
			}
		}
		if (Looping)
		{
			StartLoop(loopTime);
		}
	}

	private void Update()
	{
	}
}
