// Stand-in for Unity Ads (UnityEngine.Advertisements). No ad service here: no ad is ever ready and Show reports
// nothing, until a test's own call to MakeReady gives the next ad its result.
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
		static ShowResult? next;

		// For tests only: the next ad is ready and ends with this result.
		public static void MakeReady(ShowResult result) => next = result;

		public static bool IsReady() => next.HasValue;
		public static bool IsReady(string placementId) => next.HasValue;

		public static void Show(string placementId, ShowOptions options)
		{
			if (!next.HasValue) return;
			var result = next.Value;
			next = null;
			options?.resultCallback?.Invoke(result);
		}
	}
}
