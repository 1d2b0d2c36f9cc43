// Placeholder for the Facebook SDK for Unity (namespace Facebook.Unity): the game's scripts only
// name the namespace in a using line, so one empty type keeps it in existence.
namespace Facebook.Unity
{
    public static class FB
    {
    }
}
