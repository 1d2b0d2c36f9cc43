using UnityEngine;

namespace Example
{
    /// <summary>The generic track scene, built for every LevelSelect.Levels name.</summary>
    public static class TrackScene
    {
        public static void Build()
        {
        }
    }
}
