using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Brake zones container which used searching by AI. All AI vehicles brakes in the zones by finding them automatically.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zones Container")]
public class RCC_AIBrakeZonesContainer : MonoBehaviour
{

    /// <summary>
    /// The brake zones list in this scene.
    /// </summary>
    [SerializeField] public List<Transform> brakeZones = new List<Transform>();

    /// <summary>
    /// Debug gizmos.
    /// </summary>
    private void OnDrawGizmos()
    {

        for (int i = 0; i < brakeZones.Count; i++)
        {

            // The matrix makes the cube follow each zone's position, rotation and scale.
            Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
            // Translucent red so the zones stay see-through in the scene view.
            Gizmos.color = new Color(1f, 0f, 0f, .25f);

            // Every listed zone needs a BoxCollider; its center offset is not applied.
            Vector3 boxSize = brakeZones[i].GetComponent<BoxCollider>().size;

            Gizmos.DrawCube(Vector3.zero, boxSize);

        }

    }

}
