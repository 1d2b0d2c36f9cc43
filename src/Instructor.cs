/*
 * Trigger that sends its road warning, angle, xAxis and distance to the game UI when the player's
 * car enters it; Start disables the collider when the instructor setting is off.
 */
using UnityEngine;

public class Instructor : MonoBehaviour
{
	public enum RoadType
	{
		Turn = 0,
		Spread = 1,
		DoubleRoad = 2,
		ClampTurn = 3,
		LightTurn = 4
	}

	public RoadType Warning;

	public float angle;

	public int distance;

	[HideInInspector]
	public Collider _collider;

	public int xAxis = 1;

	private string PlayerString = "Player";

	private void Start()
	{
		_collider = GetComponent<Collider>();
		if (!RCC_Settings.Instance.GameSettings.Instructor)
		{
			_collider.enabled = false;
		}
	}

	private void OnTriggerEnter(Collider c)
	{
		// GetComponentInParent finds the car root even when a child collider enters the trigger.
		CarGameManager car = c.GetComponentInParent<CarGameManager>();
		if (car != null && car.CompareTag(PlayerString))
		{
			car.lm.gameUI.SetNewWarning(Warning, angle, xAxis, distance);
		}
	}
}
