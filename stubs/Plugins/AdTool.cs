// Stand-in for the ad SDK's AdTool: no ads here. A rewarded video "completes" on a later frame and calls
// the success callback; an interstitial waits its delay and is only logged.
using System;
using System.Collections;
using UnityEngine;

public static class AdTool
{
	public enum AdShowType { VideoAd01, VideoAd02, VideoAd03, VideoAd04, VideoAd05, VideoAd06, TableScreenAd01, TableScreenAd02, TableScreenAd03, TableScreenAd04 }

	public static void ShowAdAndVideo(AdShowType type, Action onSuccess, Action onFail = null)
	{
		Debug.Log("AdTool: video " + type + " started");
		PluginRunner.After(1, delegate
		{
			Debug.Log("AdTool: video " + type + " completed");
			if (onSuccess != null)
				onSuccess();
		});
	}

	public static IEnumerator ShowAdAndVideoDelay(AdShowType type, float delay, Action onSuccess = null, Action onFail = null)
	{
		yield return new WaitForSeconds(delay);
		Debug.Log("AdTool: interstitial " + type + " shown");
	}
}
