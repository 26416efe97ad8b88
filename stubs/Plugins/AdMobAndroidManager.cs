// Stand-in for the AdMob Android plug-in's event manager: raises the ad events the game listens to.
using System;

public static class AdMobAndroidManager
{
	public static event Action receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;

	internal static void BannerFailed(string error)
	{
		if (failedToReceiveAdEvent != null)
			failedToReceiveAdEvent(error);
	}

	internal static void InterstitialFailed(string error)
	{
		if (interstitialFailedToReceiveAdEvent != null)
			interstitialFailedToReceiveAdEvent(error);
	}
}
