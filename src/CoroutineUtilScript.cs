using UnityEngine;
using System.Collections;

/// <summary>
/// Coroutine helpers.
/// </summary>
public static class CoroutineUtilScript {

	// Waits in real time, so it runs on while Time.timeScale is 0. Use it with StartCoroutine.
	public static IEnumerator WaitForRealSeconds(float seconds)
	{
		float end = Time.unscaledTime + seconds;
		while(Time.unscaledTime < end)
		{
			yield return null;
		}
	}
}
