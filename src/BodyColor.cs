/*
 * Holds a body index, a color choice and a custom material.
 */
using UnityEngine;

public class BodyColor : MonoBehaviour
{
    public int BodyId;
    public int SelectedColor;
    MeshRenderer body;
    Material[] t;
    public Material CustomM;
}
