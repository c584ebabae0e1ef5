// Stand-in for Unity Analytics (UnityEngine.Analytics): not the real service. Each event is printed
// as one line: Analytics.CustomEvent <name> {key=value, ...}, keys sorted.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            IEnumerable<string> tPairs = (eventData ?? new Dictionary<string, object>())
                .OrderBy(i_pair => i_pair.Key, StringComparer.Ordinal)
                .Select(i_pair => i_pair.Key + "=" + (i_pair.Value == null ? "null" : Convert.ToString(i_pair.Value, CultureInfo.InvariantCulture)));
            Debug.Log("Analytics.CustomEvent " + customEventName + " {" + string.Join(", ", tPairs) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
