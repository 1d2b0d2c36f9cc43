// Placeholder for MyBox (namespace MyBox): the game's scripts only name the namespace in a using
// line, so one empty type keeps it in existence.
namespace MyBox
{
    public class ReadOnlyAttribute : UnityEngine.PropertyAttribute
    {
    }
}
