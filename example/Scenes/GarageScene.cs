using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The Garage scene.</summary>
    public static class GarageScene
    {
        public static void Build()
        {
            Transform canvas = Kit.Add<Canvas>("Canvas").transform;
            Kit.Label("Title", canvas, "Garage");
        }
    }
}
