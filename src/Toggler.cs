/*
 * Plays the tween each time the state changes and colours the track with enabledC when on, or
 * disabled when off.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toggler : MonoBehaviour
{
	public Image Track;

	public EasyTween tween;

	public Color disabled;

	public Color enabledC;

	public void ChangeState(bool isOn)
	{
		tween.OpenCloseObjectAnimation();
		Track.color = isOn ? enabledC : disabled;
	}
}
