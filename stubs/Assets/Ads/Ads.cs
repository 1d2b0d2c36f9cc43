// Stand-in for the ad network the game shows rewarded videos and fullscreen ads from (Appodeal,
// through GameManager): nothing is fetched or shown. Caching makes an ad ready at once; showing it
// answers at once: the video is watched to the end, the fullscreen ad is shown.
using System;
using UnityEngine;

public static class Ads
{
    /// <summary>
    /// Whether caching finds a video; tests set false to play "no fill / no internet".
    /// </summary>
    public static bool VideoAvailable = true;

    /// <summary>
    /// Whether the player watches a shown video to the end; tests set false to play a skip.
    /// </summary>
    public static bool WatchVideoToEnd = true;

    /// <summary>
    /// Videos and fullscreen ads shown so far.
    /// </summary>
    public static int VideosShown;
    public static int FullscreensShown;

    private static bool videoCached;

    public static bool IsVideoReady()
    {
        return videoCached;
    }

    /// <summary>
    /// Loads a video; it is ready at once unless VideoAvailable is false.
    /// </summary>
    public static void CacheVideo()
    {
        videoCached = VideoAvailable;
    }

    /// <summary>
    /// Loads a fullscreen ad: nothing to keep, as ShowFullscreen shows one whether or not it was loaded.
    /// </summary>
    public static void CacheFullscreen()
    {
    }

    /// <summary>
    /// Plays the cached video and calls finished with whether it was watched to the end; with no
    /// video ready it answers false. A shown video is used up until the next CacheVideo.
    /// </summary>
    public static void ShowVideo(Action<bool> finished)
    {
        bool watched = false;
        if (videoCached)
        {
            videoCached = false;
            VideosShown++;
            watched = WatchVideoToEnd;
            Debug.Log("Ads: video shown, watched to the end: " + watched);
        }
        else
        {
            Debug.Log("Ads: no video ready");
        }
        if (finished != null)
        {
            finished(watched);
        }
    }

    /// <summary>
    /// Shows a fullscreen ad and calls shown once it closes; one is always there to show.
    /// </summary>
    public static void ShowFullscreen(Action shown)
    {
        FullscreensShown++;
        Debug.Log("Ads: fullscreen ad shown");
        if (shown != null)
        {
            shown();
        }
    }
}
