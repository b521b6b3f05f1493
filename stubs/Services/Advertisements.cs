// Stand-in for the ads service (UnityEngine.Advertisements): always ready; every ad shown counts as watched at once.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// Placement ids of the ads shown (public for tests; "" for the default one).
		public static readonly List<string> Shown = new List<string>();

		public static bool IsReady(string placementId = null) { return true; }

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			Shown.Add(placementId ?? string.Empty);
			Debug.Log("[ads] showing ad " + (placementId ?? "(default)") + ": watched");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
