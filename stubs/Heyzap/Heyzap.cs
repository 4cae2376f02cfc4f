// Stand-in for the Heyzap ads SDK (rewarded videos, interstitials, banners): records what would be shown, no real ads.
using System.Collections;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        /// <summary>
        /// Only records the publisher id, and the flags are ignored; no ad network starts, whereas
        /// the SDK initialises its networks here.
        /// </summary>
        public static void Start(string publisherId, int flags)
        {
            Engine.Record("ad", "Heyzap started for publisher " + publisherId);
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        public const string Complete = "incentivized_result_complete";
        public const string Incomplete = "incentivized_result_incomplete";
        public const string Failed = "failed";

        // What the next shown video ends with; a test may set Incomplete or Failed. Goes back to Complete after each Show.
        public static string NextResult = Complete;
        static bool fetched;
        internal static AdDisplayListener listener;

        public static void Fetch() { fetched = true; }

        public static bool IsAvailable() { return fetched; }

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Show()
        {
            if (!fetched) return;
            fetched = false;
            string result = NextResult ?? Complete;
            NextResult = Complete;
            if (result == Failed)
            {
                Engine.Record("ad", "rewarded video failed to play");
            }
            else
            {
                Engine.Record("ad", "rewarded video");
                if (listener != null) listener("show", "default");
            }
            HZAdRunner.Later(result);
        }
    }

    // Hidden persistent object whose coroutine hands a video's result to the listener on the next frame.
    public class HZAdRunner : MonoBehaviour
    {
        static HZAdRunner runner;

        internal static void Later(string adState)
        {
            if (runner == null)
            {
                var go = new GameObject("HeyzapAdRunner");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<HZAdRunner>();
            }
            runner.StartCoroutine(Deliver(adState));
        }

        static IEnumerator Deliver(string adState)
        {
            yield return null;
            if (HZIncentivizedAd.listener != null) HZIncentivizedAd.listener(adState, "default");
        }
    }

    public static class HZInterstitialAd
    {
        /// <summary>
        /// Always true here, with nothing fetched; the SDK reports an interstitial as available
        /// only once one has loaded.
        /// </summary>
        public static bool IsAvailable() { return true; }

        public static void Show() { Engine.Record("ad", "interstitial"); }
    }

    public class HZBannerShowOptions
    {
        public string Position { get; set; }
    }

    public static class HZBannerAd
    {
        public static bool IsShowing { get; private set; }
        public static string Position { get; private set; }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            IsShowing = true;
            Position = options.Position;
            Engine.Record("banner", "shown at " + Position);
        }

        public static void Hide()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Engine.Record("banner", "hidden");
        }
    }
}
