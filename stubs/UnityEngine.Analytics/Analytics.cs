// Stand-in for UnityEngine.Analytics: a custom event is not sent anywhere; it is printed on standard
// output as one line, "analytics: <name> <key=value,...>".
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName)
		{
			return CustomEvent(customEventName, null);
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			var pairs = new List<string>();
			if (eventData != null)
				foreach (var kv in eventData) pairs.Add(kv.Key + "=" + kv.Value);
			Console.WriteLine("analytics: " + customEventName + (pairs.Count > 0 ? " " + string.Join(",", pairs) : ""));
			return AnalyticsResult.Ok;
		}
	}
}
