using System.Collections;
using UnityEngine;

public static class CoroutineUtil {

	// Waits in real time, so it also runs out while the time scale is 0.
	public static IEnumerator WaitForRealSeconds(float seconds) {
		float endTime = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < endTime) {
			yield return null;
		}
	}
}
