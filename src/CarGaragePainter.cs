/*
 * Holds a list of Painter colour values that can be edited in the Unity inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarGaragePainter : MonoBehaviour
{
    public List<Painter.AwalibleColors> allColors = new List<Painter.AwalibleColors>();
}
