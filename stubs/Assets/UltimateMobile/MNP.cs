// Stand-in for Mobile Native Popups' preloader (MNP.ShowPreloader / HidePreloader): showing it is
// logged, nothing is drawn.
using UnityEngine;

public static class MNP
{
    public static void ShowPreloader(string title, string message)
    {
        Debug.Log("Preloader: " + title + " " + message);
    }

    public static void HidePreloader()
    {
    }
}
