// Stand-in for Mobile Native Popups' preloader (MNP.ShowPreloader / HidePreloader): the state is
// kept, nothing is drawn.
using UnityEngine;

public static class MNP
{
    public static bool PreloaderShown;
    public static string PreloaderTitle = string.Empty;
    public static string PreloaderMessage = string.Empty;

    public static void ShowPreloader(string title, string message)
    {
        PreloaderShown = true;
        PreloaderTitle = title;
        PreloaderMessage = message;
        Debug.Log("Preloader: " + title + " " + message);
    }

    public static void HidePreloader()
    {
        PreloaderShown = false;
    }
}
