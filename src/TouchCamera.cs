/*
 * Each frame compares the current touches with those stored last frame. The view moves, turns and
 * scales so that the points under the fingers follow them. A null second slot marks single-finger
 * mode, so a change in finger count resets the baseline and the view doesn't jump.
 */
using UnityEngine;

// This script controls an orthographic camera with one finger pan and two finger zoom and turn.
// It shows better effects if the camera is the child of a parent object to move it.
[RequireComponent(typeof(Camera))]
public class TouchCamera : MonoBehaviour
{
    Vector2 oldTouchVector;
    float oldTouchDistance;
    new Camera camera;
    Vector2?[] oldTouchPositions = {
        null,
        null
        };

    void Awake()
    {
        camera = GetComponent<Camera>();
    }

    void Update()
    {
        if (Input.touchCount == 0)
        {
            oldTouchPositions[0] = null;
            oldTouchPositions[1] = null;
        }
        else if (Input.touchCount == 1)
        {
            // Starts a fresh baseline after no touch or after two touches.
            if (oldTouchPositions[0] == null || oldTouchPositions[1] != null)
            {
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = null;
            }
            else
            {
                Vector2 newTouchPosition = Input.GetTouch(0).position;
                // The view is 2 × orthographicSize tall across pixelHeight pixels: size 5 on 1000
                // px gives 0.01 units per pixel. The camera moves against the drag.
                transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] - newTouchPosition) * camera.orthographicSize / camera.pixelHeight * 2f));
                oldTouchPositions[0] = newTouchPosition;
            }
        }
        else
        {
            // The first frame with two fingers only records the baseline.
            if (oldTouchPositions[1] == null)
            {
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = Input.GetTouch(1).position;

                oldTouchVector = (oldTouchPositions[0] - oldTouchPositions[1]).Value;
                oldTouchDistance = oldTouchVector.magnitude;
            }
            else
            {
                Vector2 screen = new Vector2(camera.pixelWidth, camera.pixelHeight);

                Vector2[] newTouchPositions = {
                    Input.GetTouch(0).position,
                    Input.GetTouch(1).position
                };
                Vector2 newTouchVector = newTouchPositions[0] - newTouchPositions[1];
                float newTouchDistance = newTouchVector.magnitude;

                // (p0 + p1 − screen) / 2 is the midpoint's pixel offset from the centre; times 2 ×
                // size / height this becomes the world offset, so the pivot moves to the old
                // midpoint.
                transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] + oldTouchPositions[1] - screen)
                    * camera.orthographicSize / screen.y));
                // Cross product over both lengths is the sine of the turn angle; the clamp absorbs
                // rounding, and Asin gives radians, converted to degrees.
                transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, Mathf.Asin(Mathf.Clamp((oldTouchVector.y * newTouchVector.x - oldTouchVector.x * newTouchVector.y)
                    / oldTouchDistance / newTouchDistance, -1, 1)) / Mathf.Deg2Rad));
                // Fingers spreading from 100 to 200 px halve the size, zooming in twice.
                camera.orthographicSize *= oldTouchDistance / newTouchDistance;
                // Moves back from the new midpoint at the new scale, so the midpoint stays under
                // the fingers.
                transform.position -= transform.TransformDirection((Vector3)((newTouchPositions[0] + newTouchPositions[1] - screen)
                    * camera.orthographicSize / screen.y));

                oldTouchPositions[0] = newTouchPositions[0];
                oldTouchPositions[1] = newTouchPositions[1];
                oldTouchVector = newTouchVector;
                oldTouchDistance = newTouchDistance;
            }
        }
    }
}
