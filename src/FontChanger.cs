/*
 * Holds normal, bold and italic font slots and a canvas transform, with no methods.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class FontChanger : MonoBehaviour {
    public Font NormalFont;
    public Font BoldFont;
    public Font ItalicFont;
    public Transform CanvasParent;
}
