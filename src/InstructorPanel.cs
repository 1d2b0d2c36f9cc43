/*
 * Slides this panel's anchored position toward zero every frame.
 */
using UnityEngine;

public class InstructorPanel : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		// The lerp factor grows with unscaled time since startup and reaches 1 after ten seconds,
		// from which point the panel snaps to zero.
		GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(GetComponent<RectTransform>().anchoredPosition, Vector2.zero, Time.unscaledTime * 0.1f);
	}
}
