// Stand-in for the Android in-app billing plug-in: billing is supported and every purchase ends unpaid.
using UnityEngine;

public static class IABAndroid
{
	/// <summary>Test-only switch: when set, purchases succeed. Nothing in the game sets it.</summary>
	public static bool testPurchasesSucceed;

	static bool logging;

	public static void init(string publicKey)
	{
		PluginCallbacks.Later(() => IABAndroidManager.BillingSupported(true));
	}

	public static void enableLogging(bool shouldEnable)
	{
		logging = shouldEnable;
	}

	/// <summary>Starts a purchase; the buyer never pays (cancelled) unless a test switched payments on.</summary>
	public static void purchaseProduct(string productId)
	{
		if (logging)
			Debug.Log("IAB: purchase " + productId);
		bool paid = testPurchasesSucceed;
		PluginCallbacks.Later(() =>
		{
			if (paid)
				IABAndroidManager.PurchaseSucceeded(productId, "");
			else
				IABAndroidManager.PurchaseCancelled(productId, "");
		});
	}
}
