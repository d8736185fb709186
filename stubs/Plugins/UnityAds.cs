// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): "shows" an ad by logging it and reports Finished on the next frame.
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
		// The ad service initializes itself from the project's settings, so ads are ready from the start.
		public static bool isInitialized { get { return true; } }

		public static bool IsReady(string placementId)
		{
			return isInitialized;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Advertisement: showing placement " + placementId);
			AdvertisementRunner.Later(() => {
				Debug.Log("Advertisement: placement " + placementId + " finished");
				if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
			});
		}
	}

	// Hidden object that runs the ad's result on a later frame; it goes by frames, so a time scale of 0 does not hold it up.
	public class AdvertisementRunner : MonoBehaviour
	{
		static AdvertisementRunner instance;
		static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

		internal static void Later(Action action)
		{
			if (instance == null) {
				GameObject go = new GameObject("[Advertisement]");
				instance = go.AddComponent<AdvertisementRunner>();
				Object.DontDestroyOnLoad(go);
			}
			pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		}

		void Update()
		{
			foreach (KeyValuePair<int, Action> item in pending.ToArray()) {
				if (item.Key >= Time.frameCount) continue;
				pending.Remove(item);
				item.Value();
			}
		}
	}
}
