// Stand-in for UnityEngine.Analytics.Analytics (no Unity here): nothing is sent; a custom event is logged as `Analytics: NAME {key=value, ...}`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        /// <summary>Logs the event with its data in the dictionary's order (numbers in invariant culture, null as
        /// "null") through Debug.Log.</summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            StringBuilder line = new StringBuilder("Analytics: ").Append(customEventName).Append(" {");
            if(eventData != null)
            {
                string separator = string.Empty;
                foreach(KeyValuePair<string, object> pair in eventData)
                {
                    line.Append(separator).Append(pair.Key).Append('=').Append(Format(pair.Value));
                    separator = ", ";
                }
            }
            Debug.Log(line.Append('}').ToString());
            return AnalyticsResult.Ok;
        }

        static string Format(object value)
        {
            if(value == null)
            {
                return "null";
            }
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }
    }
}
