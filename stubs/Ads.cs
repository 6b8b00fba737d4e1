// Stand-in for the Unity Ads service, plain: ads are supported and ready, and showing one reports
// Finished to the caller's callback. A test may set another result, or make ads not ready.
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
		/// <summary>Set by tests only.</summary>
		public static bool ready = true;
		/// <summary>Set by tests only.</summary>
		public static ShowResult result = ShowResult.Finished;

		public static bool isSupported { get { return true; } }
		public static bool isShowing { get; private set; }
		public static bool IsReady() { return ready; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Ad shown: " + result);
			isShowing = true;
			try { options?.resultCallback?.Invoke(result); }
			finally { isShowing = false; }
		}
	}
}
