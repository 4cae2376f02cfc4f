// Stand-in for the GameAnalytics SDK: keeps the events in order and records each, sends nothing.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        // Every event so far, e.g. "design v1:button:share", "design v1:game_end:score 12", "progression Complete Challenge_progress".
        public static List<string> Events = new List<string>();

        public static void NewDesignEvent(string eventName) { Add("design " + eventName); }

        public static void NewDesignEvent(string eventName, float value)
        {
            Add("design " + eventName + " " + value.ToString(CultureInfo.InvariantCulture));
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01)
        {
            Add("progression " + status + " " + progression01);
        }

        static void Add(string e)
        {
            Events.Add(e);
            Engine.Record("analytics", e);
        }
    }
}
