/*
 * Puts this object's Rigidbody to sleep at start, so it rests until something wakes it.
 */
using UnityEngine;

public class RoadStopBlock : MonoBehaviour
{
    Rigidbody rigid;
    public Transform COM;

	void Start ()
	{
	    rigid = GetComponent<Rigidbody>();
        rigid.Sleep();
	}
	
	
}
