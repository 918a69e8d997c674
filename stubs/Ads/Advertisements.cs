// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here; once initialized, every video is ready and plays
// to the end. As with the SDK, Show returns at once and the result comes afterwards (at the player's next command or frame).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool m_Initialized;

        public static void Initialize(string GameId, bool TestMode)
        {
            m_Initialized = true;
        }

        public static bool IsReady(string PlacementId)
        {
            return m_Initialized;
        }

        public static void Show(string PlacementId, ShowOptions Options)
        {
            Player.Queue(() =>
            {
                Player.Print("Unity Ads video " + PlacementId + " played to the end");
                if (Options != null && Options.resultCallback != null) Options.resultCallback(ShowResult.Finished);
            });
        }
    }
}
