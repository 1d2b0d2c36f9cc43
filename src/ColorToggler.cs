/*
 * Tints an Image on this object, or a Text if there is no Image, with the Pressed or Normal
 * colour. A pressed state requested before OnEnable found the graphic is remembered and applied on
 * enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorToggler : MonoBehaviour {

	Graphic gr;
	
	public Color Normal;
	public Color Pressed;

	private bool StateWasEnabledOnDeactivatedObject;

	void OnEnable()
	{
        gr = GetComponent<Image>();
		if (gr == null)
		{
			gr = GetComponent<Text>();
		}
		if (StateWasEnabledOnDeactivatedObject)
		{
			ChangeState(true);
		}
	}

	public void ChangeState(bool t)
	{
		if (gr != null)
		{
			gr.color = t ? Pressed : Normal;
			if (t)
			{
				StateWasEnabledOnDeactivatedObject = false;
			}
		} else
		{
			StateWasEnabledOnDeactivatedObject = t;
		}
	}

}
