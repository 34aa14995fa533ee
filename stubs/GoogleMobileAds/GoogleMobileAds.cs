// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api, RewardBasedVideoAd era): no ad ever loads. Each
// LoadAd raises OnAdFailedToLoad (no fill); IsLoaded stays false, Show does nothing.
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

    internal static class NoFill
    {
        public const string Message = "No fill: ads are not available";
    }

    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            var handler = OnAdFailedToLoad;
            if (handler != null)
            {
                handler(this, new AdFailedToLoadEventArgs { Message = NoFill.Message });
            }
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            var handler = OnAdFailedToLoad;
            if (handler != null)
            {
                handler(this, new AdFailedToLoadEventArgs { Message = NoFill.Message });
            }
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
        }
    }
}
