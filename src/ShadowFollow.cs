using UnityEngine;

public class ShadowFollow : MonoBehaviour
{
	public Transform target;
	// Use this for initialization
	void Start ()
	{
		transform.GetChild (0).LookAt (transform);
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position = target.position;
		// Re-aim the first child after moving; needs at least one child.
		transform.GetChild (0).LookAt (transform);
	}
}
