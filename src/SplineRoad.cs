/*
 * Only holds Inspector-assigned mesh and physic material arrays; it has no behaviour.
 */
using UnityEngine;

public class SplineRoad : MonoBehaviour
{
    public Mesh[] Meshes;
    public PhysicMaterial[] Materials;
}
