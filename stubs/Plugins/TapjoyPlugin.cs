// Stand-in for the Tapjoy plug-in: connecting fails with no network, a local points balance answers the
// points calls, and offers and ads only print what they would show.
using UnityEngine;

public static class TapjoyPlugin
{
	static string handler;
	static bool logging;
	static int points;
	static int lastReported;

	public static void EnableLogging(bool enable)
	{
		logging = enable;
	}

	/// <summary>Names the object that receives the plug-in's messages.</summary>
	public static void SetCallbackHandler(string handlerName)
	{
		handler = handlerName;
	}

	public static void RequestTapjoyConnect(string appId, string secretKey)
	{
		if (logging)
			Debug.Log("Tapjoy: connecting app " + appId);
		PluginCallbacks.SendLater(handler, "TapjoyConnectFail", "Tapjoy connect failed: no network");
	}

	/// <summary>Asks for the points balance; answers TapPointsLoaded, and CurrencyEarned when it has grown.</summary>
	public static void GetTapPoints()
	{
		PluginCallbacks.SendLater(handler, "TapPointsLoaded", points.ToString());
		if (points > lastReported)
			PluginCallbacks.SendLater(handler, "CurrencyEarned", (points - lastReported).ToString());
		lastReported = points;
	}

	public static int QueryTapPoints()
	{
		return points;
	}

	public static void SpendTapPoints(int amount)
	{
		if (amount < 0 || amount > points)
		{
			PluginCallbacks.SendLater(handler, "TapPointsSpendError", "Balance too low to spend " + amount);
			return;
		}
		points -= amount;
		lastReported = points;
		PluginCallbacks.SendLater(handler, "TapPointsSpent", points.ToString());
	}

	/// <summary>Adds earned points, as the offer wall's server would (only tests call it).</summary>
	public static void AwardTapPoints(int amount)
	{
		points += amount;
		PluginCallbacks.SendLater(handler, "TapPointsAwarded", points.ToString());
	}

	public static void ShowDefaultEarnedCurrencyAlert()
	{
		Debug.Log("Tapjoy: would show the earned currency alert");
	}

	public static void ShowOffers()
	{
		Debug.Log("Tapjoy: would show the offer wall");
	}

	public static void ShowFullScreenAd()
	{
		Debug.Log("Tapjoy: would show a full screen ad");
	}

	public static void ShowDisplayAd()
	{
		Debug.Log("Tapjoy: would show a display ad");
	}
}
