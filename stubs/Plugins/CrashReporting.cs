// Stand-in for Unity's crash reporting plug-in (UnityEngine.CrashLog): Init only logs.
namespace UnityEngine.CrashLog
{
	public static class CrashReporting
	{
		public static void Init(string appID, string appVersion, string userMetadata)
		{
			Debug.Log("CrashReporting: initialized for " + appID);
		}
	}
}
