/*
 * Puts the attached Rigidbody to sleep on Awake, so it starts at rest.
 */
using UnityEngine;

public class Sleep : MonoBehaviour
{
	void Awake()
	{
		GetComponent<Rigidbody>().Sleep();
	}
}
