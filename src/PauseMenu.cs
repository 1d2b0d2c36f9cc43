using UnityEngine;

/// <summary>
/// Empty component, kept so that scene references to it resolve.
/// </summary>
public class PauseMenu : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
}
