/*
 * Shows AdMob banner and fullscreen ads and decides when the loading overlay (preloader) is
 * removed. All banner state is static, so every instance and the static calls share one banner.
 * Awake sets up the plugin and, unless a saved setting turns ads off, requests a fullscreen ad and
 * starts a connection probe. The fullscreen-ad callbacks and the probe all remove the preloader,
 * so it goes away whether the ad loads, fails or never arrives. When a banner finishes loading, a
 * 55-second countdown starts. At the end of the countdown the banner is reloaded at High quality;
 * at other quality levels it is hidden if AutoHideBanner was called.
 */
using System.Collections;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Used both to start the plugin and to request each fullscreen ad.
    /// </summary>
    public static string AdMobID = "YOUR_ADMOB_PUBLISHER_ID";
    public static string testUDID = "YOUR_TEST_DEVICE_ID";

    /// <summary>
    /// Whether the game wants a banner on screen; MobBannerLoaded hides a banner that finishes
    /// loading while this is false.
    /// </summary>
    private static bool bannerVisible = false;

    /// <summary>
    /// Above zero while a BannerAutohideTimer countdown is running. It blocks a second countdown
    /// from starting, and AutoHideBanner hides at once only when it is zero or below.
    /// </summary>
    private static float bannerTimer = 0;
    private static float maxBannerTime = 55f; // 55 seconds  

    public bool tests = true;

    /// <summary>
    /// Set by AutoHideBanner and cleared by ShowBanner; below High quality the countdown hides the
    /// banner at its end only if this is set.
    /// </summary>
    private static bool autohideBanner = false;
    
    void Awake()
    {
        DontDestroyOnLoad(this);

        // the engine calls OnEnable itself after Awake for an enabled component
        if (!enabled)
            OnEnable();

        AdMobAndroid.init(AdMobID);

        // A saved value of 1 means ads are off. No fullscreen ad is requested then, so no ad
        // callback will remove the preloader, and it is removed here instead.
        if (DataFile.instance.LoadIntValue("AdsDisabled") != 1)
        {
            RequestFullscreenAd();

            StartCoroutine(CheckConnection());
        }
        else
        {
            StartCoroutine(SceneController.Instance.DestroyPreloader());
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnApplicationPause(bool isPaused)
    {
        if (!isPaused)
        {
            AdMobAndroid.init(AdMobID);

            // Cleared on resume so that ShowBanner passes its guard and creates a new banner
            // instead of returning early.
            bannerVisible = false;
            if (!DataFile.instance.AdsDisabled)
                ShowBanner();
        }
    }

    void OnEnable()
    {
        // Paired with OnDisable, which removes these same four handlers so a disabled instance
        // gets no ad callbacks.
        AdMobAndroidManager.receivedAdEvent += MobBannerLoaded;
        AdMobAndroidManager.failedToReceiveAdEvent += MobBannerFailed;
        AdMobAndroidManager.interstitialReceivedAdEvent += MobFullscreenLoaded;
        AdMobAndroidManager.interstitialFailedToReceiveAdEvent += MobFullscreenFailed;
    }

    void OnDisable()
    {
        AdMobAndroidManager.receivedAdEvent -= MobBannerLoaded;
        AdMobAndroidManager.failedToReceiveAdEvent -= MobBannerFailed;
        AdMobAndroidManager.interstitialReceivedAdEvent -= MobFullscreenLoaded;
        AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= MobFullscreenFailed;
    }

    public static void ShowBanner()
    {
        // A banner already shown is kept as it is; the call only cancels a pending autohide.
        if (bannerVisible)
        {
            autohideBanner = false;

            return;
        }

        autohideBanner = false;

        bannerVisible = true;   
		AdMobAndroid.createBanner( AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter );
		AdMobAndroid.refreshAd();
    }

    public static void HideBanner()
    {
        bannerVisible = false;

        AdMobAndroid.hideBanner(true);
    }
    
    /// <summary>
    /// Never hides at High quality. Otherwise the first call after the countdown (flag false, timer
    /// 0) only sets the flag, and a second call hides the banner. If the countdown is still
    /// running, the call sets the flag and the banner is hidden when the countdown ends.
    /// </summary>
    public static void AutoHideBanner()
    {
        if (QualityManager.Instance.CurrentQuality == QualityManager.Quality.High)
        {
            return;
        }

        Debug.Log("Autohiding banner: " + autohideBanner + " bannerTime: " + bannerTimer);

        if (autohideBanner && bannerTimer <= 0)
        {
            HideBanner();
        }

        autohideBanner = true;
    }

    public static void RequestFullscreenAd()
    {
        Debug.Log("Fullscreen request Ads");

        AdMobAndroid.requestInterstital(AdMobID);
    }

    #region Mobile Ads Listeners

    private void MobBannerLoaded()
    {
        // The countdown starts on every load event, but it returns at once if one is already
        // running.
        StartCoroutine(BannerAutohideTimer());

        if (!bannerVisible)
        {
            AdMobAndroid.hideBanner(true);
        }
    }

    private void MobBannerFailed(string error)
    {
        // Clearing the flag lets the next ShowBanner try to create the banner again.
        bannerVisible = false;
    }

    private void MobFullscreenLoaded()
    {
        Debug.Log("AdMob: MobFullscreenLoaded");

        // The fullscreen ad is shown as soon as it loads.
        AdMobAndroid.displayInterstital();
        
        StartCoroutine(SceneController.Instance.DestroyPreloader());
    }

    private void MobFullscreenFailed(string error)
    {
        Debug.Log("AdMob: MobFullscreenFailed: " + error);

        StartCoroutine(SceneController.Instance.DestroyPreloader());
    }

    #endregion

    private IEnumerator CheckConnection()
    {
        yield return null;

        int counter = 0;

        WWW website = new WWW("https://www.google.pl/");

        // Checks every 3 seconds while the request is still pending. On the third check (about 9
        // seconds) it removes the preloader without ending the wait.
        while (!website.isDone && website.error == null)
        {
            yield return new WaitForSeconds(3);

            counter++;

            if (counter == 3)
            {
                StartCoroutine(SceneController.Instance.DestroyPreloader());
            }
        }

        if (website.error != null)
        {
            StartCoroutine(SceneController.Instance.DestroyPreloader());
        }

        // Whatever the request's result, the preloader is removed again after a further 10 seconds
        // at High quality or 20 seconds otherwise.
        if (QualityManager.Instance != null && QualityManager.Instance.CurrentQuality == QualityManager.Quality.High)
        {
            yield return new WaitForSeconds(10);
        }
        else
        {
            yield return new WaitForSeconds(20);
        }

        StartCoroutine(SceneController.Instance.DestroyPreloader());
    }

    private IEnumerator BannerAutohideTimer()
    {
        // Keeps a single countdown; calls made while one runs end here.
        if (bannerTimer > 0)
        {
            yield break;
        }

        yield return null;

        Debug.Log("Banner Timer Started");

        bannerTimer = maxBannerTime;

        while (bannerTimer > 0)
        {
            bannerTimer -= Time.deltaTime;

            yield return null;
        }

        // At High quality the banner is recreated and the countdown started again. This works
        // because bannerTimer is now zero or below, so the guard at the top does not stop the new
        // countdown.
        if (QualityManager.Instance.CurrentQuality == QualityManager.Quality.High)
        {
			AdMobAndroid.hideBanner(true);
			AdMobAndroid.createBanner( AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter );
			AdMobAndroid.refreshAd();
            
            StartCoroutine(BannerAutohideTimer());

            Debug.Log("Banner still visible");
        }
        else if (QualityManager.Instance.CurrentQuality != QualityManager.Quality.High && autohideBanner)
        {
            Debug.Log("Autohiding banner");

            // The loop can leave the timer slightly negative, so it is set to exactly zero.
            bannerTimer = 0f;

            HideBanner();
        }
    }
}
