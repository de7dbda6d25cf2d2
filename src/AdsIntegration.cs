/*
 * Shows a full-screen ad as the player keeps retrying, using the static retries counter that
 * GameManager.Retry increments. Start, or a later Update once the network is reachable, sets up
 * Unity Ads and loads an AdMob interstitial, and UpdateAds then checks the counter every frame. At
 * exactly five retries the Unity video ad plays; at ten or more, an already loaded interstitial
 * plays and the counter resets. Showing an ad freezes time and toggles the music mute. The result
 * callback or the interstitial's close handler sets time back to 1 and toggles the music again.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsIntegration : MonoBehaviour
{
    public Animator adsReadyImg;

    private string gameId = "YOUR_UNITY_ADS_GAME_ID";
    private string appId = "YOUR_ADMOB_APP_ID";
    const string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    InterstitialAd interstitial;
    AdRequest request;

    const string placementId = "video";

    /// <summary>
    /// Each instance shows at most one ad, since both show branches clear this flag.
    /// </summary>
    bool activate = true;

    public static int retries = 0;

    void Start()
    {
        // With no network at start, Update initializes the ads once the network is back.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            InitializeAd();
        }
    }

    void Update()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (interstitial == null)
            {
                InitializeAd();
            }
            UpdateAds();
        }
    }

    void InitializeAd()
    {
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId);       
        }
        MobileAds.Initialize(appId);
        interstitial = new InterstitialAd(adUnitId);
        request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);

        // The ready indicator is triggered only at zero retries, and only if both ads are already
        // available at this moment.
        if (Advertisement.IsReady(placementId)
            && interstitial.IsLoaded()
            && retries == 0)
        {
            adsReadyImg.SetTrigger("AdsReady");
        }
    }

    void UpdateAds()
    {
        // Removing the handler before adding it keeps exactly one subscription, even though this
        // runs every frame.
        interstitial.OnAdClosed -= HandleOnAdClosed;
        interstitial.OnAdClosed += HandleOnAdClosed;
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        if (retries == 5 && activate == true)
        {
            Time.timeScale = 0;
            // MusicMute is a toggle, so the matching call in the close handlers flips it back.
            FindObjectOfType<AudioManager>().MusicMute();
            activate = false;
            Advertisement.Show(placementId, options);
        }

        // The interstitial waits until it has loaded; showing it before would leave time stopped.
        if (retries >= 10 && activate == true && interstitial.IsLoaded())
        {
            Time.timeScale = 0;
            FindObjectOfType<AudioManager>().MusicMute();
            activate = false;
            retries = 0;
            interstitial.Show();
        }
    }

    public void HandleShowResult(ShowResult result)
    {
        // All three results resume the game in the same way.
        switch (result)
        {
            case ShowResult.Finished:
                Time.timeScale = 1;
                FindObjectOfType<AudioManager>().MusicMute();
                break;
            case ShowResult.Skipped:
                Time.timeScale = 1;
                FindObjectOfType<AudioManager>().MusicMute();
                break;
            case ShowResult.Failed:
                Time.timeScale = 1;
                FindObjectOfType<AudioManager>().MusicMute();
                break;
        }
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        Time.timeScale = 1;
        FindObjectOfType<AudioManager>().MusicMute();
        interstitial.Destroy();
    }
}
