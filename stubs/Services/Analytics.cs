// Stand-in for the analytics plugin's tracker (SA.Analytics.Google): records and prints each hit, sends nothing.
using System.Collections.Generic;

namespace SA.Analytics.Google
{
	public static class Manager
	{
		public static bool IsTracking;
		public static readonly AnalyticsClient Client = new AnalyticsClient();

		public static void StartTracking()
		{
			IsTracking = true;
			UnityEngine.Debug.Log("[analytics] tracking started");
		}
	}

	public class AnalyticsClient
	{
		// Every hit, e.g. "screen MainGame" or "event game/end/scoreLevel1/42" (public for tests).
		public readonly List<string> Hits = new List<string>();

		public void SendScreenHit(string screenName) { Record("screen " + screenName); }

		public void SendEventHit(string category, string action, string label = "", int value = -1, bool nonInteraction = false)
		{
			Record("event " + category + "/" + action + "/" + label + "/" + value);
		}

		void Record(string hit)
		{
			Hits.Add(hit);
			UnityEngine.Debug.Log("[analytics] " + hit);
		}
	}
}
