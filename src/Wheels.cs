using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Start and Update are empty; this component adds no behaviour.
/// </summary>
public class Wheels : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
