// Placeholder for TouchScript (namespace TouchScript.Gestures): the game's scripts only name the
// namespace in a using line, so one empty type keeps it in existence.
namespace TouchScript.Gestures
{
    public class TapGesture : UnityEngine.MonoBehaviour
    {
    }
}
