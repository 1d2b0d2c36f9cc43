// Stand-in for UnityEngine.Application: the device language and the links the game opens,
// which are kept for the host to read, not opened.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Belarusian,
        English,
        Russian,
        Ukrainian,
        Unknown
    }

    public static class Application
    {
        /// <summary>Host and tests: every address the game asked to open.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
        }
    }
}
