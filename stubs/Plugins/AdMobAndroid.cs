// Stand-in for the AdMob Android plug-in: banners and interstitials are requested but never filled.
using UnityEngine;

public enum AdMobAndroidAd
{
	smartBanner,
}

public enum AdMobAdPlacement
{
	TopCenter,
}

public static class AdMobAndroid
{
	static bool bannerCreated;

	public static void init(string publisherId)
	{
		Debug.Log("AdMob: init " + publisherId);
	}

	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		bannerCreated = true;
		Debug.Log("AdMob: banner " + type + " at " + placement);
	}

	/// <summary>Requests a banner ad; no ad fills it.</summary>
	public static void refreshAd()
	{
		if (!bannerCreated)
			return;
		PluginCallbacks.Later(() => AdMobAndroidManager.BannerFailed("No fill"));
	}

	public static void hideBanner(bool hide)
	{
		Debug.Log("AdMob: hide banner " + hide);
	}

	/// <summary>Requests an interstitial ad; no ad fills it.</summary>
	public static void requestInterstital(string publisherId)
	{
		PluginCallbacks.Later(() => AdMobAndroidManager.InterstitialFailed("No fill"));
	}

	public static void displayInterstital()
	{
		Debug.Log("AdMob: no interstitial loaded to display");
	}
}
