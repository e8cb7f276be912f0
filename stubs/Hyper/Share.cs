// Stand-in for the maker's SDK share sheet, Hyper.Share: takes no screenshot and opens nothing; records the text
// handed to it and keeps the objects to hide and show and the capture area it was given.
using UnityEngine;

namespace Hyper
{
    public static class Share
    {
        public class Screenshot
        {
            public GameObject[] goToHide;
            public GameObject[] goToShow;
        }

        public class RectTransformScreenshot
        {
            public RectTransform screeenShotArea;
        }

        public static Screenshot mainScreenshot = new Screenshot();
        public static RectTransformScreenshot rectTransform = new RectTransformScreenshot();

        static Share()
        {
            StandIn.OnReset += () =>
            {
                mainScreenshot = new Screenshot();
                rectTransform = new RectTransformScreenshot();
                LastText = null;
            };
        }

        // Stand-in-only: the text of the last share, null before any.
        public static string LastText { get; private set; }

        public static void TakeFullScreenshoot(string text)
        {
            LastText = text;
        }

        public static void TakeRectTransformScreenshoot(string text)
        {
            LastText = text;
        }
    }
}
