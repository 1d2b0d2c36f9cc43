/*
 * At start, clears the trail and its spline, adds one knot per listed transform's world position
 * in list order, then calls Parametrize once every knot exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneratePath : MonoBehaviour
{
    public SplineTrailRenderer trail;
    public List<Transform> pointList;

    void Start()
    {
        trail.Clear();
        trail.spline.Clear();
        foreach (Transform tr in pointList)
        {
            trail.spline.knots.Add(new Knot(tr.position));
        }
        trail.spline.Parametrize();
    }
}
