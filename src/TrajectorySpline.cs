/*
 * On Start, samples the Bezier spline into stepped points, spawns a trigger at each point under
 * TriggerPoints and adds the same points as knots to the trail renderer. Triggers call
 * PassedPoint, and only the next point in order counts. Each counted point drops the head of
 * positions and recomputes PathLength, which Update eases the trail's maxLength toward. Counting
 * the last point calls FinishRace on the LevelManager-tagged object.
 */
using System.Collections.Generic;
using UnityEngine;
using Battlehub.SplineEditor;

public class TrajectorySpline : MonoBehaviour
{
    public Transform TriggerPoints;
    public Spline spline;
    public GameObject PointTrigger;
    Transform forward;
    public SplineTrailRenderer sr;

    List<Vector3> positions;
    float PathLength;

    int NextPoint = 0;
    List<PointTrigger> points = new List<PointTrigger>();

    public void PassedPoint(PointTrigger point)
    {
        
        // Hits out of order are ignored, and a trigger not in points gives an index of -1, which
        // never matches.
        if (points.IndexOf(point) == NextPoint)
        {

            // points and positions are filled in step, so dropping the head leaves PathLength
            // measured from the next unpassed point.
            positions.RemoveAt(0);
            PathLength = GetLength(positions);
            NextPoint += 1;
            point.passed = true;
            if (NextPoint == points.Count)
                GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().FinishRace();
        }

    }
    public List<Vector3> GetSmoothPositions(float smooth = 0.25f)
    {
        List<Vector3> smoothPoints = new List<Vector3>();
        Vector3 prevCP = spline.GetControlPoint(0);
        // After the first control point they come in groups of three; each segment is a cubic
        // curve from the previous end through a and b to c.
        for (int i = 1; i < spline.ControlPointCount; i += 3)
        {
            Vector3 a = spline.GetControlPoint(i + 0);
            Vector3 b = spline.GetControlPoint(i + 1);
            Vector3 c = spline.GetControlPoint(i + 2);
            float length = (prevCP - a).magnitude + (a - b).magnitude + (b - c).magnitude;
            // Samples scale with the length of the control polygon, at least 1: a length of 20
            // with smooth 0.5 gives 10 points at p = 0.1 through 1.0.
            int step = Mathf.CeilToInt(smooth * length);
            if (step <= 0)
            {
                step = 1;
            }
            for (int j = 0; j < step; j++)
            {
                float p = (float)j / step;
                Vector3 point = CurveUtils.GetPoint(prevCP, a, b, c, p);

                

                p = (j + 1.0f) / step;
                point = CurveUtils.GetPoint(prevCP, a, b, c, p);
                // Only p = (j + 1) / step is kept, so each segment adds its end but not its start,
                // and the spline's first control point is never in the list.
                smoothPoints.Add(point);

            }
            prevCP = c;
        }
        
        return smoothPoints;
    }
    /// <summary>
    /// Sums the gaps between consecutive points; an empty or one-point list gives 0.
    /// </summary>
    float GetLength(List<Vector3> path)
    {
        float length = 0;
        for (int i = 0; i < path.Count - 1; i++)
        {
            length += Vector3.Distance(path[i], path[i + 1]);
        }

        return length;
    }
    void GenerateSpline() {
        sr.Clear();
        sr.spline.Clear();
        positions = GetSmoothPositions(0.5f);
        foreach (Vector3 pos in positions)
        {
            GameObject point = Instantiate(PointTrigger, pos, Quaternion.identity);
            point.transform.parent = TriggerPoints;
            point.GetComponent<PointTrigger>().path = this;
            // Higher session difficulty shrinks the trigger, e.g. Difficult 1 gives radius 3.
            point.GetComponent<SphereCollider>().radius = 4 - GameManager.Access.GetSessionSettings().Difficult; 
            points.Add(point.GetComponent<PointTrigger>());
            sr.spline.knots.Add(new Knot(pos));

        }
        // Needs at least one sampled point, or this index throws.
        sr.transform.position = positions[positions.Count - 1];
        sr.spline.Parametrize();
        PathLength = GetLength(positions);
    }
    // Start is called before the first frame update
    void Start()
    {
        GenerateSpline();
    }

    // Update is called once per frame
    void Update()
    {
        
        // Moves a fraction of the remaining gap each frame, about 0.1 of it at 60 frames per
        // second.
        sr.maxLength = Mathf.Lerp(sr.maxLength, PathLength, Time.deltaTime*6);

    }
}
