/*
 * Gets the attached Rigidbody at start and, when SleepAtStart is set, puts it to sleep one second
 * later.
 */
using UnityEngine;

public class StreetCone : MonoBehaviour
{
	private Rigidbody rigid;

	public bool SleepAtStart = true;

	private Vector3 lastVelocity = Vector3.zero;

	private void MakeSleep()
	{
		rigid.Sleep();
	}

	private void Start()
	{
		rigid = GetComponent<Rigidbody>();
		if (SleepAtStart)
		{
			// Invoke looks up MakeSleep by name, so renaming that method silently stops the call.
			Invoke("MakeSleep", 1f);
		}
	}

	private void FixedUpdate()
	{
		rigid.IsSleeping();
	}
}
