// Stand-in for Android Native (part of the Ultimate Mobile bundle): AndroidNativeUtility's store
// page and AndroidSocialGate's share intent. Pages and intents are kept in lists, nothing opens.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidNativeUtility
{
    /// <summary>
    /// Store pages asked for, oldest first.
    /// </summary>
    public static readonly List<string> OpenedPages = new List<string>();

    public static void RedirectToGooglePlayRatingPage(string url)
    {
        OpenedPages.Add(url);
        Debug.Log("Store page: " + url);
    }
}

public static class AndroidSocialGate
{
    /// <summary>
    /// Target packages of the share intents started, oldest first.
    /// </summary>
    public static readonly List<string> Intents = new List<string>();

    public static void StartShareIntent(string caption, string message, string packageNamePattern)
    {
        Intents.Add(packageNamePattern);
        Debug.Log("Share intent to " + packageNamePattern + ": " + caption + " " + message);
    }
}
