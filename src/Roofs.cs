/*
 * Declares a component whose Start and Update methods are empty, so it does nothing.
 */
using UnityEngine;

public class Roofs : MonoBehaviour {

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
