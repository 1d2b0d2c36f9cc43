/*
 * Declares a component whose Start and Update methods are empty, so it does nothing.
 */
using UnityEngine;

public class RR : MonoBehaviour
{
    

    void Start ()
    {
	
    }
	
    void Update ()
    {
	
    }
}
