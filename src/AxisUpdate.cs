/*
 * Drives one virtual axis from child AxisTouchButton components. Setup collects the active child
 * buttons whose axisName matches the chosen axis, then AwakeFunction takes the axis from the first
 * button that has one. Each frame Update adds up each button's level times its axisValue and
 * writes the sum, smoothed or not. Horizontal levels ramp over time, while vertical ones jump
 * between 0 and 1. Update retries AwakeFunction until an axis is found.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AxisUpdate : MonoBehaviour
{
    public AxisTouchButton[] Buttons;

    float[] inputs;

    public float speed;

    public bool isHorizontalAxis;

    CrossPlatformInputManager.VirtualAxis axis;

    /// <summary>
    /// SmoothDamp velocity, kept between frames.
    /// </summary>
    float refv;

    float input;

    public bool smooth = true;


    public void Setup()
    {
        AxisTouchButton[] buttons = GetComponentsInChildren<AxisTouchButton>(false);
        System.Collections.Generic.List<AxisTouchButton> newButtons = new System.Collections.Generic.List<AxisTouchButton>();

        for (int i = 0; i < buttons.Length; i++)
        {
            if ((isHorizontalAxis) && buttons[i].axisName == "Horizontal" || (!isHorizontalAxis && buttons[i].axisName == "Vertical"))
            {
                newButtons.Add(buttons[i]);
            }
        }

        Buttons = newButtons.ToArray();

        AwakeFunction();
    }

    void Awake()
    {

    }

    public void AwakeFunction()
    {
        // One level per button, at the same index as Buttons.
        inputs = new float[Buttons.Length];

        for (int i = 0; i < Buttons.Length; i++)
        {
            inputs[i] = 0;

            if (Buttons[i].m_Axis != null)
            {
                axis = Buttons[i].m_Axis;
                break;
            }

        }

    }

    void Update()
    {

        if (axis != null)
        {
            input = 0;

            for (int i = 0; i < Buttons.Length; i++)
            {
                if (Buttons[i].Pressed)
                {
                    // With speed 2, a held button reaches 1 after 0.5 s, and on release it falls
                    // back twice as fast, in 0.25 s.
                    if (isHorizontalAxis)
                        inputs[i] += Time.deltaTime * speed;
                    else
                        inputs[i] = 1;
                }
                else
                {
                    if (isHorizontalAxis)
                        inputs[i] -= Time.deltaTime * speed * 2;
                    else
                        inputs[i] = 0;
                }

                // Keeps each level within 0 to 1; buttons with axisValue 1 and -1 held together
                // give 0.
                if (inputs[i] < 0) inputs[i] = 0;
                if (inputs[i] > 1) inputs[i] = 1;

                input += inputs[i] * Buttons[i].axisValue;
            }

            if (smooth)
                axis.Update(Mathf.SmoothDamp(axis.GetValue, input, ref refv, .1f));
            else
                axis.Update(input);
        }
        else
        {
            AwakeFunction();
            return;
        }

    }

}
