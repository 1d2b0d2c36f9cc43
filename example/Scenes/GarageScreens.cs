using UnityEngine;

namespace Example
{
    /// <summary>
    /// The garage's screens beside the cars: track picker, daily bonus, store and wheel, rate,
    /// settings, music and language.
    /// </summary>
    public static class GarageScreens
    {
        public static void Build(Transform canvas, ManagerGarageUI manager, Garage garage, MainPanel mainPanel)
        {
        }
    }
}
