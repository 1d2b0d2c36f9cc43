/*
 * Builds the Logo scene's roots: one object carrying both the Painter and the GameManager that
 * points at it, a separate SocialManager object, and a canvas with a Logo label. PaintColors fills
 * the painter's colour table from the AwalibleColors names, and Tint turns each name into a colour
 * from its prefix and final digit.
 */
using UnityEngine;

namespace Example
{
    /// <summary>The Logo scene: the kept managers (game, social) and the painter's colours.</summary>
    public static class LogoScene
    {
        public static void Build()
        {
            GameObject managers = Kit.Obj("GameManager");
            Painter painter = managers.AddComponent<Painter>();
            PaintColors(painter);
            GameManager gm = managers.AddComponent<GameManager>();
            gm.painter = painter;
            Kit.Add<SocialManager>("SocialManager");
            Kit.Label("LogoText", Kit.Add<Canvas>("Canvas").transform, "Logo");
        }

        /// <summary>One CarColor per AwalibleColors member, in the enum's order.</summary>
        public static void PaintColors(Painter painter)
        {
            string[] names = System.Enum.GetNames(typeof(Painter.AwalibleColors));
            painter.CarColors = new Painter.CarColor[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // The cast pairs index i with names[i] only while the enum's members are numbered
                // 0, 1, 2 and so on in declaration order.
                Painter.AwalibleColors type = (Painter.AwalibleColors)i;
                painter.CarColors[i] = new Painter.CarColor(Tint(names[i]), names[i].StartsWith("Silver") ? 0.8f : 0.3f, 0.6f, type);
            }
            painter.GhostMaterial = Kit.Material("Ghost");
        }

        static Color Tint(string name)
        {
            // The last character is read as a digit. A Grey name ending in 4 gives shade 0.2 and
            // colour (0.6, 0.6, 0.6). A name matching no prefix takes the near-white branch, where
            // that digit adds half of 0.2, giving 0.95.
            float shade = (name[name.Length - 1] - '0') * 0.05f;
            if (name.StartsWith("Black"))
                return new Color(shade, shade, shade);
            if (name.StartsWith("Blue"))
                return new Color(0.1f, 0.2f, 0.6f + shade);
            if (name.StartsWith("Gold"))
                return new Color(0.8f, 0.6f + shade, 0.2f);
            if (name.StartsWith("Grey"))
                return new Color(0.4f + shade, 0.4f + shade, 0.4f + shade);
            if (name.StartsWith("Red"))
                return new Color(0.6f + shade, 0.1f, 0.1f);
            if (name.StartsWith("Silver"))
                return new Color(0.7f + shade, 0.7f + shade, 0.75f + shade);
            return new Color(0.9f + shade / 2, 0.9f + shade / 2, 0.9f + shade / 2);
        }
    }
}
