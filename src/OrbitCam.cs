/*
 * Orbits and zooms the camera around a target after StartOrbit supplies it, shows the child canvas
 * and sets activated. Until then, and after ExitOutOrbit, Update returns early. StartDrag, Drag
 * and PointerExit accumulate pointer movement into target angles in dif. Each frame, Update zooms
 * along the view direction from a pinch or the Scroll axis, stops the zoom at the minMaxZ distance
 * limits, and eases the target's rotation toward dif. It uses unscaled time, so it keeps working
 * when the time scale is zero.
 */
using UnityEngine;

public class OrbitCam : MonoBehaviour
{
    private Camera cam;

    private Transform target, camTransform, pivotTransform;

    private Transform startParent;
    private Vector3 startPos;
    private Quaternion startRot;

    /// <summary>
    /// x and y are the smoothed yaw and pitch applied to the pivot; xVelocity and yVelocity hold
    /// the SmoothDampAngle state between frames.
    /// </summary>
    private float x, y, yVelocity, xVelocity;

    private Vector2 minMaxZ;

    private Vector3 mPos;
    private Vector3 dif;

    private bool isPointerInZone, activated;

    float deltaMagnitudeDiff;

    public void StartOrbit(Transform _target, Vector2 minmaxz)
    {
        pivotTransform = _target;
        target = _target;

        camTransform = transform;
        if (cam == null)
            cam = GetComponentInChildren<Camera>();
        GetComponentInChildren<Canvas>(true).gameObject.SetActive(true);

        minMaxZ = minmaxz;

        activated = true;
    }
    public void ExitOutOrbit()
    {
        GetComponentInChildren<Canvas>().gameObject.SetActive(false);
        activated = false;
    }
    public void StartDrag()
    {
        mPos = Input.mousePosition;
        isPointerInZone = true;
    }
    public void Drag()
    {
        if (isPointerInZone)
        {
            // Each 7.25 pixels of pointer travel is one degree, so a 72.5-pixel horizontal drag
            // moves the target yaw by 10 degrees, and the sign is flipped against the pointer
            // direction.
            dif = new Vector3(dif.x - (Input.mousePosition.x - mPos.x) / 7.25f, dif.y + (mPos.y - Input.mousePosition.y) / 7.25f, dif.z);
            mPos = Input.mousePosition;
        }
    }
    public void PointerExit()
    {
        isPointerInZone = false;
    }
    void Update()
    {
        if (!activated) return;

        deltaMagnitudeDiff = 0f;
        // deltaMagnitudeDiff is the previous finger gap minus the current one; fingers spreading
        // from 200 to 250 pixels give -50, which moves the camera 50 units away from the pivot.
        if(Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            deltaMagnitudeDiff = (touchZeroPrevPos - touchOnePrevPos).magnitude - (touchZero.position - touchOne.position).magnitude;
        }
        else
        {
            deltaMagnitudeDiff += Input.GetAxisRaw("Scroll") * 10f * Time.unscaledDeltaTime;
        }

        // Blocks moving closer within minMaxZ.x units and farther beyond minMaxZ.y; && binds
        // tighter than ||.
        if(deltaMagnitudeDiff > 0 && Vector3.Distance(camTransform.position, target.position) < minMaxZ.x || deltaMagnitudeDiff < 0 && Vector3.Distance(camTransform.position, target.position) > minMaxZ.y)
        {
            deltaMagnitudeDiff = 0;
        }

        // Facing the pivot first makes forward point at it, so a positive value moves the camera
        // toward the target and a negative value moves it away.
        camTransform.LookAt(pivotTransform);
        camTransform.position += (transform.forward * deltaMagnitudeDiff);

        if (cam != null)
            cam.fieldOfView += Input.GetAxisRaw("fov") * 10f * Time.unscaledDeltaTime;
        // Pitch is capped at 55 degrees upward only; there is no lower limit on dif.y.
        if (dif.y > 55f)
        {
            dif.y = 55;
        }
        // Each angle reaches its target in about 0.3 seconds with no speed cap, and pivot and
        // target are the same transform, so the target itself is rotated.
        y = Mathf.SmoothDampAngle(y, dif.y, ref yVelocity, .3f, float.PositiveInfinity, Time.unscaledDeltaTime);
        x = Mathf.SmoothDampAngle(x, dif.x, ref xVelocity, .3f, float.PositiveInfinity, Time.unscaledDeltaTime);
        pivotTransform.rotation = Quaternion.Euler(y, x, 0);
    }
}
