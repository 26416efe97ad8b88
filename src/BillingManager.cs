/*
 * Handles Google Play in-app purchases that add coins. Start initialises billing with the public
 * key, and the billing-supported event sets a static flag. PurchaseProduct does nothing until that
 * flag is true. PurchaseProduct stores the coin reward in a static field before starting the
 * purchase; the success event adds that stored amount to the saved coin total, and the cancel
 * event resets it to zero. The other purchase and restore events are only logged.
 */
using System.Collections;
using UnityEngine;

public class BillingManager : MonoBehaviour
{
    public string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    /// <summary>
    /// The coin reward for the purchase in progress, held between PurchaseProduct and the success
    /// event. Because it is static, a second PurchaseProduct call replaces the first amount; for
    /// example, PurchaseProduct(id, 100) then success adds 100.
    /// </summary>
    private static int coins = 0;

    /// <summary>
    /// Stays false until the billing-supported event reports true. It also goes back to false if
    /// that event reports false.
    /// </summary>
    private static bool connectionSuccess = false;

    void Start()
    {
        IABAndroid.init(publicKey);
        IABAndroid.enableLogging(true);
    }

    void OnEnable()
    {
        IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
        IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
        IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
        IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
        IABAndroidManager.confirmationFailedEvent += confirmationFailedEvent;
        IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
        IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
        IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
        IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
    }

    void OnDisable()
    {
        IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
        IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
        IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
        IABAndroidManager.confirmationFailedEvent -= confirmationFailedEvent;
        IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
        IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
        IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
        IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
    }

    public static void PurchaseProduct(string productID, int c)
    {
        // Returns without any event or message when billing has not been confirmed as supported.
        if (!connectionSuccess)
        {
            return;
        }

        coins = c;

        IABAndroid.purchaseProduct(productID);
    }

    #region mobile billing listeners

    private void billingSupportedEvent(bool isSupported)
    {
        connectionSuccess = isSupported;

        Debug.Log("Billing supported: " + isSupported);
    }

    private void purchaseSignatureVerifiedEvent(System.Collections.Hashtable payload)
    {
        // Both keys must be in the payload: a missing key gives null, and ToString then throws.
        string signedData = payload["signedData"].ToString();
        string signature = payload["signature"].ToString();

        Debug.Log("purchaseSignatureVerifiedEvent. signedData: " + signedData + ", signature: " + signature);
    }

    private void purchaseSucceededEvent(string productId, string developerPayload)
    {
        // The amount credited comes from the latest PurchaseProduct call, not from productId.
        DataFile.Instance.TotalCoins += BillingManager.coins;

        Debug.Log("purchaseSucceededEvent: " + productId + ", payload: " + developerPayload);
    }

    private void purchaseCancelledEvent(string productId, string developerPayload)
    {
        BillingManager.coins = 0;

        Debug.Log("purchaseCancelledEvent: " + productId + ", payload: " + developerPayload);
    }

    private void confirmationFailedEvent(string productId, string developerPayload)
    {
        Debug.Log("confirmationFailedEvent: " + productId + ", payload: " + developerPayload);
    }

    private void purchaseRefundedEvent(string productId, string developerPayload)
    {
        Debug.Log("purchaseRefundedEvent: " + productId + ", payload: " + developerPayload);
    }

    private void purchaseFailedEvent(string productId, string developerPayload)
    {
        Debug.Log("purchaseFailedEvent: " + productId + ", payload: " + developerPayload);
    }

    private void transactionsRestoredEvent()
    {
        Debug.Log("transactionsRestoredEvent");
    }

    private void transactionRestoreFailedEvent(string error)
    {
        Debug.Log("transactionRestoreFailedEvent: " + error);
    }

    #endregion
}
