/*
 * Applies one of the preset car paints to a material. The enum value indexes CarColors, and the
 * chosen entry sets color, _Metallic and _Glossiness, the Standard shader's names for metalness
 * and smoothness.
 */
using UnityEngine;

public class Painter : MonoBehaviour {

    public enum AwalibleColors
    {
        Black1,Black2,Black3,Black4,
        Blue1,Blue2,Blue3,
        Gold1,Gold2,Gold4,
        Grey1,Grey2,
        Red1,Red2,Red3,
        Silver1,Silver2,Silver3,Silver4,
        White1,White2,White3
    }

    [System.Serializable]
    public class CarColor
    {
        public Color col;
        public float mettalic;
        public float glossy;
        public AwalibleColors type;

        public CarColor(Color c, float m, float g, AwalibleColors colorType)
        {
            col = c;
            mettalic = m;
            glossy = g;
            type = colorType;
        }
    }

    public Material GhostMaterial;
    public Material[] AllMaterials;
    public CarColor[] CarColors;

    public void Paint(Material mat, AwalibleColors color)
    {
        Paint(mat, CarColors[GetColorId(color)]);
    }

    public void Paint(Material mat, CarColor c)
    {
        mat.color = c.col;
        mat.SetFloat("_Metallic", c.mettalic);
        mat.SetFloat("_Glossiness", c.glossy);
    }

    /// <summary>
    /// Uses the enum's integer value as the index, so CarColors must list its entries in enum
    /// order; for example, Blue1 is 4.
    /// </summary>
    public int GetColorId(AwalibleColors color)
    {
       return (int)color;
    }

}
