// Placeholder for Eazy Sound Manager (namespace EazyTools.SoundManager): the game's scripts only
// name the namespace in a using line, so one empty type keeps it in existence.
namespace EazyTools.SoundManager
{
    public static class EazySoundManager
    {
    }
}
