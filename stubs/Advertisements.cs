// Stands in for Unity's ad service: always ready, shows nothing and reports the result at once,
// Finished unless a test sets another.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady() => true;
		public static bool IsReady(string placementId) => true;

		public static void Show()
		{
		}

		public static void Show(string placementId, ShowOptions options)
		{
			options.resultCallback(result);
		}
	}
}
