using UnityEngine;
using System;

public class TapJoyController : MonoBehaviour 
{
	static TapJoyController instance;
	int virtualMoneyValue;
	Boolean moneyWasAdded = true;
	
	void Start() 
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJNI.AttachCurrentThread();
		}
		// Enable Tapjoy logs and set the object receiving the plugin callbacks.
		TapjoyPlugin.EnableLogging(true);
		TapjoyPlugin.SetCallbackHandler("TapJoyController");
		
		if(Application.platform == RuntimePlatform.Android) 
		{
			// TapjoyConnect with Android app id and secret key
            TapjoyPlugin.RequestTapjoyConnect("ANDROID_TAPJOY_APP_ID", "ANDROID_TAPJOY_SECRET_KEY");							
		} 
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{			
			// TapjoyConnect with iOS app id and secret key
            TapjoyPlugin.RequestTapjoyConnect("IOS_TAPJOY_APP_ID", "IOS_TAPJOY_SECRET_KEY");
        }
	}

	void OnApplicationFocus(bool focus)
	{
        TapjoyPlugin.GetTapPoints();
	}

	public void TapjoyConnectSuccess(string message) 
	{
		Debug.Log(message);
		// After we know the SDK has connected successfully, we will check the balance for
		// currencies and other events, so we can initialize your game state properly.
		TapjoyPlugin.GetTapPoints();
	}
	public void TapjoyConnectFail(string message) 
	{
		Debug.Log(message);
	}

	public void TapPointsLoaded(string message) 
	{
		Debug.Log ("TapPointsLoaded: " + message);
	}
	public void TapPointsLoadedError(string message) 
	{
		Debug.Log("TapPointsLoadedError: " + message);
	}	

	public void TapPointsSpent(string message) 
	{
		Debug.Log("TapPointsSpent: " + message);
		if(!moneyWasAdded)
		{
            moneyWasAdded = true;
			Debug.Log("KASA: " + virtualMoneyValue);
			DataFile.instance.TotalCoins += virtualMoneyValue;
		}
	}
	public void TapPointsSpendError(string message) 
	{
		Debug.Log("TapPointsSpendError: " + message);
	}
	public void TapPointsAwarded(string message) 
	{
		Debug.Log("TapPointsAwarded: " + message);
	}
	public void TapPointsAwardError(string message) 
	{
		Debug.Log("TapPointsAwardError: " + message);
	}
		
	public void CurrencyEarned(string message) 
	{
		Debug.Log("CurrencyEarned: " + message);
        moneyWasAdded = false;
		TapjoyPlugin.ShowDefaultEarnedCurrencyAlert();
		virtualMoneyValue = TapjoyPlugin.QueryTapPoints();
		TapjoyPlugin.SpendTapPoints(virtualMoneyValue);
	}
	public void FullScreenAdLoaded(string message) 
	{
        Debug.Log("FullScreenAdLoaded: " + message);
		// The full screen ad has been cached, so it's safe to show it now.
		TapjoyPlugin.ShowFullScreenAd();	
		// Destroy preloader after full screen ads or time event, whatever first.
		StartCoroutine(SceneController.Instance.DestroyPreloader());
	}
	public void FullScreenAdError(string message) 
	{
        Debug.Log("FullScreenAdError: " + message);
		// Unable to get a full screen ad from Tapjoy at this time.
		StartCoroutine(SceneController.Instance.DestroyPreloader());
	}
		
	public void DailyRewardAdLoaded(string message) 
	{

	}
	public void DailyRewardAdError(string message) 
	{
		Debug.Log("DailyRewardAd: " + message);
	}
	public void DisplayAdLoaded(string message) 
	{
		Debug.Log("DisplayAdLoaded: " + message);
		TapjoyPlugin.ShowDisplayAd();
	}
	public void DisplayAdError(string message) 
	{	
		Debug.Log("DisplayAdError: " + message);
	}
		
		public void VideoAdStart(string message) 
	{	
			Debug.Log("VideoAdStart: " + message);
	}
		public void VideoAdError(string message) 
	{	
			Debug.Log("VideoAdError: " + message);
	}	
		public void VideoAdComplete(string message) 
	{	
			Debug.Log("VideoAdComplete: " + message);
	}
}
