using UnityEngine;

public class lay : MonoBehaviour
{
	public Transform target;

	public float speed;

	private void Update()
	{
		Vector3 to = target.position - base.transform.position;
		// speed is in radians per second; RotateTowards caps the turn per frame.
		float maxRadiansDelta = speed * Time.deltaTime;
		Vector3 vector = Vector3.RotateTowards(base.transform.forward, to, maxRadiansDelta, 0f);
		Debug.DrawRay(base.transform.position, vector, Color.red);
		// LookRotation on a zero vector, when the target sits on this position, logs a warning and
		// leaves identity.
		base.transform.rotation = Quaternion.LookRotation(vector);
	}
}
