/*
 * Loads and shows interstitial and rewarded video ads through the Google Mobile Ads plugin, kept
 * as one object across scene loads. Start initialises the SDK and loads one ad of each kind. A
 * rewarded view is reported in two steps: the reward event stores the amount, then the close event
 * turns a positive amount into the public RewardReceived flag, which GameManager polls and clears,
 * and loads the next video. CheckAdsLoaded, ShowRewardAd and RequestAds treat Interstitial as one
 * case and every other AdType as the rewarded video.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class GoogleMobileAdsController : MonoBehaviour
{
    /// <summary>
    /// Static, so it stays true across scene loads; a copy created by a later load destroys itself
    /// in Awake.
    /// </summary>
    private static bool spawned = false;

    RewardBasedVideoAd rewardBasedVideo;
    InterstitialAd interstitial;

    /// <summary>
    /// Chooses between the two sets of IDs in Start and the load methods.
    /// </summary>
    bool useTestAds = false;

    /// <summary>
    /// Amount from the last reward event, held until the ad closes.
    /// </summary>
    double Reward = 0;

    /// <summary>
    /// Set on close when a reward was earned; GameManager clears it and revives.
    /// </summary>
    public bool RewardReceived = false;

    private void Awake()
    {
        if (!spawned)
        {
            spawned = true;
            // Kept across scenes so loaded ads and the reward flag survive a reload.
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // The return skips the rest of Awake for the duplicate.
            DestroyImmediate(gameObject);
            return;
        }
    }

    void Start()
    {
        string appId = string.Empty;

        if (useTestAds)
        {
            //Test ID
            appId = "ca-app-pub-3940256099942544~3347511713";
        }
        else
        {
            //Real ID
            appId = "YOUR_ADMOB_APP_ID";
        }
        // The SDK is initialised before either ad is created.
        MobileAds.Initialize(appId);

        InitializeInterstitialAd();
        InitializeRewardBasedAd();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void InitializeInterstitialAd()
    {
        string adUnitId = string.Empty;

        if (useTestAds)
        {
            //Test ID
            adUnitId = "ca-app-pub-3940256099942544/1033173712";
        }
        else
        {
            //Real ID
            adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        }
        // Each call makes a new InterstitialAd with fresh handlers; RequestAds relies on this to
        // replace a shown one.
        interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is loaded.
        interstitial.OnAdLoaded += HandleOnAdLoaded;

        RequestInterstitialAd();
    }

    void InitializeRewardBasedAd()
    {
        // The rewarded video is a shared plugin instance, and its handlers are attached here.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when the user should be rewarded for interacting with the ad.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        RequestRewardBasedVideo();
    }

    void RequestRewardBasedVideo()
    {
        string adUnitId = string.Empty;

        if (useTestAds)
        {
            //Test ID
            adUnitId = "ca-app-pub-3940256099942544/5224354917";
        }
        else
        {
            //Real ID
            adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        }

        // A fresh request per load; this runs again after each close.
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    void RequestInterstitialAd()
    {
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("------------------------------------HandleAdLoaded event received");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("-----------------------------------------HandleFailedToReceive InterstitialAd event received"
                            + " with message: " + args.Message);
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;

        Debug.Log("==========================================HandleRewardBasedVideoRewarded event received for "
                            + amount.ToString() + " " + type);
        // Only stored here; the flag is raised when the ad closes.
        Reward = amount;
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("---------------------------------------HandleRewardBasedVideoFailedToLoad event received with message: "
                            + args.Message);
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // A close without a reward event leaves RewardReceived false; Reward is reset either way,
        // so the next video starts from 0.
        if(Reward > 0)
        {
            RewardReceived = true;
        }

        Reward = 0;

        // Reloads so the next rewarded video is ready.
        RequestRewardBasedVideo();
    }

    public bool CheckAdsLoaded(AdType type)
    {
        // Any type other than Interstitial checks the rewarded video.
        if (type == AdType.Interstitial)
        {
            if (interstitial.IsLoaded())
            {
                return true;
            }
        }
        else
        {
            if (rewardBasedVideo.IsLoaded())
            {
                return true;
            }
        }

        return false;
    }    

    public void ShowRewardAd(AdType type)
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();

        if (type == AdType.Interstitial)
        {
            if (interstitial.IsLoaded())
            {
                // GetInt returns 0 when the key is missing, so interstitials show unless AdBuster
                // holds a nonzero value.
                if (PlayerPrefs.GetInt("AdBuster") == 0)
                {
                    Debug.Log("SHOWING interstitial AD");
                    interstitial.Show();
                }
            }
        }
        else
        {
            if (rewardBasedVideo.IsLoaded())
            {
                Debug.Log("SHOWING rewardBasedVideo AD");
                rewardBasedVideo.Show();
            }
        }
    }

    public void RequestAds(AdType type)
    {
        if (type == AdType.Interstitial)
        {
            if (!interstitial.IsLoaded())
            {
                // A shown interstitial cannot load again, so a new one is made and loaded.
                InitializeInterstitialAd();
            }
        }
        else
        {
            // Reloads only when no video is already loaded.
            if (!rewardBasedVideo.IsLoaded())
            {
                RequestRewardBasedVideo();
            }
        }
    }

}
