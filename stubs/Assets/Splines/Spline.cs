// Stand-in for Battlehub Spline Editor (Battlehub.SplineEditor.Spline): a cubic Bezier spline kept
// as its control points: the first point, then three per curve (two handles and the end point).
// Points are kept in the spline's local space and read back in world space.
using UnityEngine;

namespace Battlehub.SplineEditor
{
    public class Spline : MonoBehaviour
    {
        public Vector3[] ControlPoints = new Vector3[0];

        public int ControlPointCount
        {
            get { return ControlPoints.Length; }
        }

        /// <summary>
        /// The control point at index, in world space.
        /// </summary>
        public Vector3 GetControlPoint(int index)
        {
            return transform.TransformPoint(ControlPoints[index]);
        }
    }
}
