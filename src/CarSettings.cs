/*
 * Serializable data for one car: three ratings limited to 0–96 in the inspector, body and wheel
 * colours, a name, and private styling and tuning arrays. The constructors either take the arrays
 * directly, copy another instance with new tuning, or create 5 styling slots and 12 tuning values
 * set to zero.
 */
using UnityEngine;

[System.Serializable]
public class CarSettings {

    public Garage.AwalibleVehicles CarName;
    [Range(0f, 96f)]
    public float accelerationRating;
    [Range(0f, 96f)]
	public float controlRating;
    [Range(0f, 96f)]
    public float stabilityRating;

    public Painter.AwalibleColors BodyColor;
    public Painter.AwalibleColors WheelsColor;

    int[] stylingItems;

	private float[] tunning;

	public string fullName;

    /// <summary>
    /// Stores the given arrays by reference. The ratings, colours and name keep their default
    /// values.
    /// </summary>
    public CarSettings(int[] s, float[] t)
    {
        stylingItems = s;
        tunning = t;
    }
    
    /// <summary>
    /// The styling array is shared with the source. CarName, BodyColor and WheelsColor are not
    /// copied and keep their defaults.
    /// </summary>
    public CarSettings(CarSettings source, float[] NewTunning)
    {
        stylingItems = source.stylingItems;
        tunning = NewTunning;
        fullName = source.fullName;
        accelerationRating = source.accelerationRating;
        controlRating = source.controlRating;
        stabilityRating = source.stabilityRating;
    }

    public CarSettings()
    {
        stylingItems = new int[5];
        tunning = new float[12];
        for (int i = 0; i < stylingItems.Length; i++)
        {
            stylingItems[i] = 0;
        }
        for (int i = 0; i < tunning.Length; i++)
        {
            tunning[i] = 0f;
        }
    }

    /// <summary>
    /// Engine power is tuning slot 1, so the array needs at least two entries.
    /// </summary>
    public float GetCarEnginePower()
    {
        return tunning[1];
    }

    /// <summary>
    /// Returns the internal array, so changes made by the caller alter this object.
    /// </summary>
    public int[] GetStylingItems()
    {
        return stylingItems;
    }

    public float[] GetTunning()
    {
        return tunning;
    }
    
}
