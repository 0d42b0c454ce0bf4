// Stand-in for the AdMob SDK (GoogleMobileAds.Api), an ad service that is not rebuilt: an ad loads at
// once when it is requested; showing it prints it and raises the SDK's events in order (opening now;
// rewarded, for a reward video, and closed on the next frame, as the user closes it). A reward video
// that the host's RewardVideo.Skip named is closed before its end: no reward.
using System;
using UnityHost;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public static readonly AdSize SmartBanner = new AdSize(0, 50);

        /// <summary>
        /// Width and height are dropped in this stub; the SDK's AdSize keeps them as Width and
        /// Height.
        /// </summary>
        public AdSize(int width, int height)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public void Show()
        {
            if (loaded) Engine.Print("ad: AdMob banner");
        }

        public void Hide()
        {
            Engine.Print("ad: AdMob banner hidden");
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdOpening = delegate { };
        public event EventHandler<EventArgs> OnAdClosed = delegate { };
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad = delegate { };
        public event EventHandler<EventArgs> OnAdLeavingApplication = delegate { };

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

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Print("ad: AdMob interstitial");
            OnAdOpening(this, EventArgs.Empty);
            Engine.Later(() => OnAdClosed(this, EventArgs.Empty));
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded = delegate { };
        public event EventHandler<EventArgs> OnAdOpening = delegate { };
        public event EventHandler<Reward> OnAdRewarded = delegate { };
        public event EventHandler<EventArgs> OnAdClosed = delegate { };
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad = delegate { };
        public event EventHandler<EventArgs> OnAdLeavingApplication = delegate { };

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            // Loaded at once, with OnAdLoaded raised before return, unlike the SDK, which raises
            // it only after a network load.
            loaded = true;
            OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Print("ad: AdMob reward video");
            OnAdOpening(this, EventArgs.Empty);
            bool skipped = RewardVideo.TakeSkip();
            Engine.Later(() =>
            {
                if (!skipped) OnAdRewarded(this, new Reward());
                OnAdClosed(this, EventArgs.Empty);
            });
        }
    }
}

namespace UnityHost
{
    // The user's side of a reward video: after Skip, the next one shown is closed before its end.
    public static class RewardVideo
    {
        static bool skipNext;

        public static void Skip()
        {
            skipNext = true;
        }

        // Whether the video now shown is skipped.
        internal static bool TakeSkip()
        {
            bool skipped = skipNext;
            skipNext = false;
            return skipped;
        }
    }
}
