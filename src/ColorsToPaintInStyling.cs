/*
 * When toggled on, asks the Garage to paint using this object's sibling index; toggling off does
 * nothing.
 */
using UnityEngine;

public class ColorsToPaintInStyling : MonoBehaviour
{
    public Garage g;
    public Painter.AwalibleColors Color;

    public void Action(bool on)
    {
        if (on)
        {
            g.PaintItem(transform.GetSiblingIndex());
        }
    }
}
