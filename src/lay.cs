/*
 * Each frame turns this object toward target by at most speed radians per second and draws the new
 * facing as a red debug ray.
 */
using UnityEngine;

public class lay : MonoBehaviour
{
	public Transform target;

	public float speed;

	private void Update()
	{
		Vector3 to = target.position - transform.position;
		float maxRadiansDelta = speed * Time.deltaTime;
		// A magnitude delta of 0 keeps the result at forward's unit length.
		Vector3 direction = Vector3.RotateTowards(transform.forward, to, maxRadiansDelta, 0f);
		Debug.DrawRay(transform.position, direction, Color.red);
		transform.rotation = Quaternion.LookRotation(direction);
	}
}
