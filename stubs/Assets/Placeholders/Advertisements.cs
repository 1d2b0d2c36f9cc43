// Placeholder for Unity Ads (namespace UnityEngine.Advertisements): the game's scripts only name
// the namespace in a using line, so one empty type keeps it in existence.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
    }
}
