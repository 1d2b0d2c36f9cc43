using UnityEngine;

namespace Example
{
    /// <summary>The generic track's pieces beside the route: slow motion, hints, trajectory, cameras, props.</summary>
    public static class TrackPieces
    {
        public static void Build(LevelManager level)
        {
        }
    }
}
