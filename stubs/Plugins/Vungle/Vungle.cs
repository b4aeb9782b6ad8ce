// Stand-in for the Vungle video-ad plug-in: no advert is ever available.
using System;
using UnityEngine;

#pragma warning disable 67
public static class Vungle
{
	public static event Action onAdStartedEvent;
	public static event Action onAdEndedEvent;
	public static event Action<double, double> onAdViewedEvent;
	public static event Action onCachedAdAvailableEvent;

	public static void init(string androidAppId, string iosAppId)
	{
	}

	/// <summary>
	/// Always false here. The plug-in reports whether an ad is cached.
	/// </summary>
	public static bool isAdvertAvailable()
	{
		return false;
	}

	public static void playAd(bool incentivized = false, string user = "", int orientation = 6)
	{
		Debug.Log("Vungle: no advert available");
	}
}
#pragma warning restore 67
