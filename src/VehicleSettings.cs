/*
 * Asset holding per-vehicle ranges for each tuned characteristic, with the minimum in x and the
 * maximum in y of each Vector2. Vehicle.SetupMaxMin copies these ranges into its tuning items.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Vehicle Settings", menuName = "Characteristics for vehicle", order = 1)]
public class VehicleSettings : ScriptableObject
{
	public Garage.AwalibleVehicles name;

	public Vector2 Engine;

	public Vector2 Mass;

	public Vector2 Transmission;

	public Vector2 Supercharger;

	public Vector2 WheelsAngle;

	public Vector2 WheelsAngleMin;

	public Vector2 WheelsAngleMinSpeed;

	public Vector2 WheelsBase;

	public Vector2 Brakes;

	public Vector2 SuspensionLength;

	public Vector2 SuspensionStrength;

	public Vector2 SuspensionDamp;
}
