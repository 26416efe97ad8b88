// Stand-in for the Android in-app billing plug-in's event manager: raises the billing events the game listens to.
using System;
using System.Collections;

public static class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	/// <summary>
	/// Only billingSupported, purchaseSucceeded and purchaseCancelled are ever raised in this stub;
	/// the rest never fire.
	/// </summary>
	public static event Action<Hashtable> purchaseSignatureVerifiedEvent;
	public static event Action<string, string> purchaseSucceededEvent;
	public static event Action<string, string> purchaseCancelledEvent;
	public static event Action<string, string> confirmationFailedEvent;
	public static event Action<string, string> purchaseRefundedEvent;
	public static event Action<string, string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	internal static void BillingSupported(bool isSupported)
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent(isSupported);
	}

	internal static void PurchaseSucceeded(string productId, string developerPayload)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(productId, developerPayload);
	}

	internal static void PurchaseCancelled(string productId, string developerPayload)
	{
		if (purchaseCancelledEvent != null)
			purchaseCancelledEvent(productId, developerPayload);
	}
}
