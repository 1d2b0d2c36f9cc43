using UnityEngine;

namespace Example
{
    /// <summary>The scenes of the build, in build order, each made by its builder.</summary>
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("Logo", LogoScene.Build);
            Engine.RegisterScene("Garage", GarageScene.Build);
        }
    }
}
