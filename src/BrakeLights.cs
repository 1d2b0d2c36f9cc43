/*
 * Turns the emission of one material red while the Vertical axis is negative.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class BrakeLights : MonoBehaviour {

    public Renderer lightRenderer;

    public int materialIndex;

	// Update is called once per frame
	void Update ()
    {
		
        if (CrossPlatformInputManager.GetAxis("Vertical") < 0)
        {
            lightRenderer.materials[materialIndex].SetColor("_EmissionColor", Color.red);
        }
        else
        {
            // White times zero is black, which switches the emission off.
            lightRenderer.materials[materialIndex].SetColor("_EmissionColor", Color.white * 0);
        }

	}

}
