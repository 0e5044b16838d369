// Stand-in for the Unity Ads service (UnityEngine.Advertisements). No ad is ever shown: no ad is
// ready and a shown ad ends as a test's own call says.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// Set only by tests.
		public static bool ReadyForTest;
		public static ShowResult ResultForTest = ShowResult.Failed;

		public static bool IsReady(string placementId)
		{
			return ReadyForTest;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			showOptions.resultCallback(ResultForTest);
		}
	}
}
