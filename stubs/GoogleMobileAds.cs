// Stand-in for Google Mobile Ads: no ad service is reached. LoadAd loads at once (a shown
// interstitial fails to load again); Show writes a line and unloads; the rewarded video then
// rewards 1 and closes.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>One-time use, as the SDK's: once shown, a load fails and a new one must be made.</summary>
    public class InterstitialAd
    {
        bool loaded, shown;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            if (shown)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "interstitial already shown" });
                return;
            }
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            Console.Error.WriteLine("[ads] interstitial shown");
            loaded = false;
            shown = true;
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            Console.Error.WriteLine("[ads] rewarded video shown");
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward { Type = "revive", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
