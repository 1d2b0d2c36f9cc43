using System;
using UnityEngine;

namespace Example
{
    /// <summary>The scenes of the build, in build order, each made by its builder.</summary>
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("Logo", LogoScene.Build);
            Engine.RegisterScene("Tutorial", TutorialScene.Build);
            Engine.RegisterScene("Garage", GarageScene.Build);
            // One generic track stands for every track of LevelSelect.Levels.
            foreach (LevelSelect.Levels level in Enum.GetValues(typeof(LevelSelect.Levels)))
                Engine.RegisterScene(level.ToString(), TrackScene.Build);
        }
    }
}
