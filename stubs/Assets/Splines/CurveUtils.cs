// Stand-in for Battlehub Spline Editor's curve maths (Battlehub.SplineEditor.CurveUtils): points
// on a cubic Bezier curve.
using UnityEngine;

namespace Battlehub.SplineEditor
{
    public static class CurveUtils
    {
        /// <summary>
        /// The point at t (clamped to 0..1) of the cubic Bezier curve from p0 to p3 with handles p1
        /// and p2: (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3.
        /// </summary>
        public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            t = Mathf.Clamp01(t);
            float u = 1f - t;
            return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
        }
    }
}
