// Stand-in for Unity's UnityEngine.Application: always playing; OpenURL is recorded in OpenedUrls (stand-in only).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        // Stand-in only: every URL the game asked to open, in order (cleared by StandIn.Reset).
        public static readonly List<string> OpenedUrls = new List<string>();

        public static bool isPlaying
        {
            get { return true; }
        }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
        }
    }
}
