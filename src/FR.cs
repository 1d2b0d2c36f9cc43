/*
 * Declares an empty component with no members at all.
 */
using UnityEngine;

public class FR : MonoBehaviour {
}
