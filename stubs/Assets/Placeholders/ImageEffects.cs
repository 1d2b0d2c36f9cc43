// Placeholder for Unity Standard Assets' image effects (namespace
// UnityStandardAssets.ImageEffects): the game's scripts only name the namespace in a using line,
// so one empty type keeps it in existence.
namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : UnityEngine.MonoBehaviour
    {
    }
}
