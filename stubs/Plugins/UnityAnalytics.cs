// Stand-in for Unity Analytics (UnityEngine.Analytics): custom events are logged, not sent.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			StringBuilder text = new StringBuilder("Analytics event " + customEventName);
			if (eventData != null) {
				foreach (KeyValuePair<string, object> pair in eventData) text.Append(" " + pair.Key + "=" + (pair.Value is System.Collections.ICollection ? MiniJSON.Json.Serialize(pair.Value) : pair.Value));
			}
			Debug.Log(text.ToString());
			// Always Ok here; Unity can return failures such as TooManyItems.
			return AnalyticsResult.Ok;
		}
	}
}
