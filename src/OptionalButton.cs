/*
 * Empty MonoBehaviour with no fields or methods to attach.
 */
using UnityEngine;

public class OptionalButton : MonoBehaviour
{
}
