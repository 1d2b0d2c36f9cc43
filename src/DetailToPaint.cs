/*
 * Holds a public integer id set on a game object.
 */
using UnityEngine;

public class DetailToPaint : MonoBehaviour {

    public int id;
}
