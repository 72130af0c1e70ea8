// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): no ad network here. Initialize
// marks ads ready; Show prints the zone and reports the ad as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize (string appId, bool testMode) { initialized = true; }
		public static bool isReady () { return initialized; }

		public static void Show (string zoneId, ShowOptions options)
		{
			Console.WriteLine ("ad shown: " + zoneId);
			if (options != null && options.resultCallback != null)
				options.resultCallback (ShowResult.Finished);
		}
	}
}
