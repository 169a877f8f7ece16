// Stand-in for the Chartboost plug-in's agent: the events it raises and the keeping of its listener's object.
using System;
using UnityEngine;

#pragma warning disable 67
public static class ChartboostAdAgent
{
	public static event Action<string> OnReceiveAdMoreApps, OnPresentScreenMoreApps, OnDismissScreenMoreApps;
	public static event Action<string, string> OnFailedToReceiveAdMoreApps;
	public static event Action<string> OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial;
	public static event Action<string, string> OnFailedToReceiveAdInterstitial;
	public static event Action<string> OnAdMoreAppsClicked, OnAdInterstitialClicked;
	public static event Action<string> OnReceiveAdRewardedVideo, OnPresentScreenRewardedVideo, OnDismissScreenRewardedVideo, OnAdRewardedVideoClicked;
	public static event Action<string, string> OnFailedToReceiveAdRewardedVideo;
	public static event Action<string, int> OnAdRewardedVideoCompleted;

	public static void RetainGameObject(ref bool instanceFound, GameObject gameObject)
	{
		if (instanceFound)
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		instanceFound = true;
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	internal static void FailedToReceiveAdInterstitial(string location, string error)
	{
		if (OnFailedToReceiveAdInterstitial != null) OnFailedToReceiveAdInterstitial(location, error);
	}
}
