// Stand-in for Unity Ads (UnityEngine.Advertisements: Advertisement, ShowOptions, ShowResult), written from the game's calls.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>
    /// Supported and initialized, and every placement is ready; Show reports Finished to the result callback after Update on a
    /// later frame (dropped if Engine.Reset runs first).
    /// </summary>
    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized
        {
            get { return true; }
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            LaterFrame.Call(() =>
            {
                if (showOptions != null && showOptions.resultCallback != null)
                {
                    showOptions.resultCallback(ShowResult.Finished);
                }
            });
        }
    }
}
