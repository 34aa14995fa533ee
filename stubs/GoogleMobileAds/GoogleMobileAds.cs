// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api, RewardBasedVideoAd era): every request fills. LoadAd
// loads the ad and raises OnAdLoaded on the calling thread; Show plays a loaded ad to its end at once (a rewarded
// video raises OnAdRewarded) and uses it up: IsLoaded is false until the next LoadAd, as the SDK's ads are shown once.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        private bool loaded;

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnAdRewarded;

        // Every request fills, so no load ever fails: handlers are accepted and never called.
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad
        {
            add { }
            remove { }
        }

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            var handler = OnAdLoaded;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Watched to the end at once: the reward is given; the ad is used up.</summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            var handler = OnAdRewarded;
            if (handler != null)
            {
                handler(this, new Reward());
            }
        }
    }

    public class InterstitialAd
    {
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Shown and closed at once; the ad is used up.</summary>
        public void Show()
        {
            loaded = false;
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
