// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): ads load at once and play out
// at once when shown; the banner, and an interstitial when destroyed, write what they do to the console.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        readonly string adUnitId;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.adUnitId = adUnitId;
        public void LoadAd(AdRequest request) => Show();
        public void Show() => Console.WriteLine("Banner " + adUnitId + " shown");
        public void Hide() => Console.WriteLine("Banner " + adUnitId + " hidden");
        public void Destroy() => Console.WriteLine("Banner " + adUnitId + " destroyed");
    }

    public abstract class FullScreenAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public bool IsLoaded() => loaded;

        /// <summary>
        /// Loading always succeeds at once here, so OnAdFailedToLoad is never raised; the real
        /// plug-in loads over the network and reports the result later.
        /// </summary>
        protected void Load()
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        // The ad is used up until it is loaded again.
        protected void Play(Action whilePlaying)
        {
            if (!loaded) return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            whilePlaying();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => Load();
        public void Show() => Play(() => { });
        public void Destroy() => Console.WriteLine("Interstitial destroyed");
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        internal static RewardBasedVideoAd instance;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public void LoadAd(AdRequest request, string adUnitId) => Load();

        /// <summary>
        /// The reward is fixed at one "life" here; the real one comes from the ad unit's settings.
        /// </summary>
        public void Show() => Play(() =>
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "life", Amount = 1 });
        });
    }
}
