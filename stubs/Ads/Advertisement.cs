// Stand-in for Unity Ads (UnityEngine.Advertisements): rewarded video readiness and outcome are set by the host or test.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported { get; set; } = true;
        public static bool isInitialized { get; set; }
        public static string gameId { get; set; } = "YOUR_UNITY_ADS_GAME_ID";

        // Stand-in only: placements with a loaded ad, and how that ad ends when shown (set by the host or test).
        public static Dictionary<string, ShowResult> readyAds = new Dictionary<string, ShowResult>();
        // Stand-in only: placements shown, in order.
        public static List<string> shown = new List<string>();

        public static void Initialize(string id) { Initialize(id, false); }

        public static void Initialize(string id, bool testMode)
        {
            gameId = id;
            Later.Run(() => isInitialized = true);
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && readyAds.ContainsKey(placementId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ShowResult.Failed;
            if (IsReady(placementId))
            {
                result = readyAds[placementId];
                readyAds.Remove(placementId);
                shown.Add(placementId);
            }
            Later.Run(() => { if (options != null && options.resultCallback != null) options.resultCallback(result); });
        }
    }
}
