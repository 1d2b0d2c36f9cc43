// Stand-in for Spline Trail Renderer (SplineTrailRenderer, CatmullRomSpline, Knot): the trail's
// spline through its knots and the trail's length are kept; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SplineTrailRenderer : MonoBehaviour
{
    public CatmullRomSpline spline = new CatmullRomSpline();

    /// <summary>
    /// The longest trail drawn behind its head, in world units.
    /// </summary>
    public float maxLength = 50f;

    /// <summary>
    /// Clears the drawn trail; nothing is drawn here, so there is nothing to clear. The spline's
    /// knots are kept (spline.Clear removes them).
    /// </summary>
    public void Clear()
    {
    }
}

[Serializable]
public class CatmullRomSpline
{
    public List<Knot> knots = new List<Knot>();

    public void Clear()
    {
        knots.Clear();
    }

    /// <summary>
    /// Measures the knots after they change: nothing reads the distances, so none are kept.
    /// </summary>
    public void Parametrize()
    {
    }
}

[Serializable]
public class Knot
{
    public Vector3 position;

    private Knot()
    {
    }

    public Knot(Vector3 position)
    {
        this.position = position;
    }
}
