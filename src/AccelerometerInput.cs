using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AccelerometerInput : MonoBehaviour
{
    CrossPlatformInputManager.VirtualAxis axis;

    public float sensitivity = 3f;
    public bool smooth = true;

    float toValue, smoothVelocity;

    void OnEnable()
    {
        // Reuse an axis already registered under this name, so tilt and any on-screen steering
        // buttons drive one shared Horizontal axis.
        if (!CrossPlatformInputManager.AxisExists("Horizontal"))
        {
            axis = new CrossPlatformInputManager.VirtualAxis("Horizontal");
            CrossPlatformInputManager.RegisterVirtualAxis(axis);
        }
        else
        {
            axis = CrossPlatformInputManager.VirtualAxisReference("Horizontal");
        }
    }

    void OnDisable()
    {
        // Zero the axis so steering does not stay at the last tilt while disabled.
        axis.Update(0f);
    }

    // Update is called once per frame
    void Update()
    {
        toValue = Input.acceleration.x * sensitivity;

        // smoothVelocity carries the damping velocity between frames, so it must persist across
        // calls.
        axis.Update(Mathf.SmoothDamp(axis.GetValue, toValue, ref smoothVelocity, .25f));
    }
}
