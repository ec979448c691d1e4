// Stand-in for Unity Analytics: the events the game sends are written to the log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Every event goes to the log as its name, level and key=value data, and Ok is returned.
    /// </summary>
    public enum AnalyticsResult
    {
        Ok = 0
    }

    public static class AnalyticsEvent
    {
        private static AnalyticsResult Send(string eventName, object level, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("[Analytics] " + eventName + " level " + level + " {" + data + "}");
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult LevelComplete(int levelIndex, IDictionary<string, object> eventData = null)
        {
            return Send("level_complete", levelIndex, eventData);
        }

        public static AnalyticsResult LevelFail(int levelIndex, IDictionary<string, object> eventData = null)
        {
            return Send("level_fail", levelIndex, eventData);
        }
    }
}
