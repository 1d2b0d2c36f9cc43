/*
 * Counts down five seconds from wake and stops early on a left click, then plays the tooltip tween
 * once.
 */
using System.Collections;
using UnityEngine;

public class Tooltip : MonoBehaviour
{
	public EasyTween tooltipAnimation;

	private void Awake()
	{
		StartCoroutine(WaitForClose());
	}

	private IEnumerator WaitForClose()
	{
		float time = 5f;
		while (!Input.GetMouseButtonDown(0) && time > 0f)
		{
			// Time.deltaTime is scaled game time, so a slowed time scale lengthens the timeout.
			time -= Time.deltaTime;
			yield return null;
		}
		tooltipAnimation.OpenCloseObjectAnimation();
	}
}
