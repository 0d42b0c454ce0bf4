/*
 * Drives Google Mobile Ads for one network: a banner view created once, an interstitial object
 * replaced after each close, and the shared rewarded-video instance reloaded after each close. Its
 * event handlers forward closes, load failures, app leaves and rewards to AdManager. The reward
 * flags make sure each shown video reports at most one reward result.
 */
using UnityEngine;

using GoogleMobileAds.Api;
using System;

namespace MelvoVel.Ads
{
	[Serializable]
	public class AdMobAd : IAdNetwork, IBannerAd, IInterstitialAd, IRewardVideoAd
	{
		[SerializeField]
		private bool enable = true;

		[SerializeField]
		private AdNetworks.Name networkName;
		[SerializeField]
		private Id bannerAdId;
		[SerializeField]
		private Id interstitialAdId;
		[SerializeField]
		private Id rewardAdId;

		public enum AdMobAdSize
		{
			Banner,
			MediumRectangle,
			IABBanner,
			Leaderboard,
			SmartBanner,
			Custom
		}

		[SerializeField]
		private AdMobAd.AdMobAdSize adSize = AdMobAdSize.SmartBanner;
		[SerializeField]
		private AdPosition adPosition = AdPosition.Bottom;

		[Serializable]
		public class CustomAdMobAdSize
		{
			[SerializeField]
			private int width;
			[SerializeField]
			private int height;

			public int Width {
				get {
					return width;
				}
			}

			public int Height {
				get {
					return height;
				}
			}
		}
		[SerializeField]
		private CustomAdMobAdSize customAdSize;
		
		private BannerView bannerView;
		private InterstitialAd interstitial;
		private RewardBasedVideoAd rewardBasedVideo;

		/// <summary>
		/// Built from adSize by InitializeBanner.
		/// </summary>
		AdSize _adSize;

		/// <summary>
		/// rewardVideoWasCalled marks a shown video still awaiting its result. isRewarded records
		/// that the reward event arrived before the close event.
		/// </summary>
		bool rewardVideoWasCalled;
		bool isRewarded;

		bool isRegisteredEvents;
		/// <summary>
		/// Set by FetchInterstitial and cleared only on a load failure, so IsAvailableInterstitial
		/// does not start a new fetch while one is pending.
		/// </summary>
		bool isInterstitialRequested;

		public AdNetworks.Name GetName()
		{
			return networkName;
		}

		public bool IsEnable()
		{
			return enable;
		}

		public void SetIds(Id bannerAdId, Id interstitialAdId, Id rewardAdId)
		{
			this.bannerAdId 		= bannerAdId;
			this.interstitialAdId 	= interstitialAdId;
			this.rewardAdId 		= rewardAdId;
		}

		public bool IsAvailableRewardVideo()
		{
			if (!enable) {
				AdManager.DebugLog ("AdMob Not Enable");
				return false;
			}

			// rewardBasedVideo is assigned in InitializeRewardVideo, so that call must happen
			// first. A not-loaded answer also requests a new video.
			if (!rewardBasedVideo.IsLoaded()) {
				AdManager.DebugLog ("AdMob RewardVideo Not Available.");
				InitializeRewardVideo ();
				return false;
			} else {
				AdManager.DebugLog ("AdMob RewardVideo Available");
				return true;
			}
		}

		public bool IsAvailableInterstitial()
		{
			if (!enable) {
				AdManager.DebugLog ("AdMob Not Enable");
				return false;
			}

			// interstitial stays null until the first FetchInterstitial.
			if(interstitial == null) {
				AdManager.DebugLog ("AdMob Interstital Object Is Null");
				return false;
			}

			if (!interstitial.IsLoaded ()) {
				AdManager.DebugLog ("AdMob Interstital Not Available");
				if (!isInterstitialRequested)
					FetchInterstitial ();
				return false;
			} else {
				AdManager.DebugLog ("AdMob Interstital Available");
				return true;
			}
		}
		// ------------- Methods Implementation --------------
		public void InitializeSdk()
		{
		}

		public void InitializeBanner()
		{
			// With Custom, the size comes from customAdSize's width and height.
			_adSize = GetAdSize(adSize);

			bannerView = new BannerView(bannerAdId.GetPlatformBasedId(), _adSize, adPosition);

			AdRequest request = new AdRequest.Builder().Build();

			bannerView.LoadAd(request);

			AdManager.DebugLog ("AdMob Banner Initializing.");
		}

		public void FetchInterstitial()
		{
			// Handlers are attached to the old interstitial object, so they are detached before it
			// is destroyed. They are attached to the new object only if they were registered
			// before. DeregisterEvents also detaches the reward handlers and RegisterEvents
			// reattaches them, which keeps both sets in step.
			bool registeredEvents = isRegisteredEvents;
			DeregisterEvents ();

			if (interstitial != null)
				interstitial.Destroy ();

			interstitial = new InterstitialAd(interstitialAdId.GetPlatformBasedId());
			isInterstitialRequested = true;

			if (registeredEvents)
				RegisterEvents ();

			AdRequest request = new AdRequest.Builder().Build();

			interstitial.LoadAd(request);

			AdManager.DebugLog ("AdMob Interstitial Requesting.");
		}

		public void ShowBanner()
		{
			if (bannerView != null)
			{
				bannerView.Show ();
				AdManager.DebugLog ("AdMob Banner Shown.");
			}
		}

		public void HideBanner()
		{
			if (bannerView != null)
			{
				AdManager.DebugLog ("AdMob Banner Hidden");
				bannerView.Hide();
			}
		}

		public void ShowInterstitial()
		{
				interstitial.Show();
				AdManager.DebugLog ("AdMob Interstital Shown");
		}

		public void InitializeRewardVideo()
		{
			rewardBasedVideo = RewardBasedVideoAd.Instance;
			AdRequest request = new AdRequest.Builder ().Build ();
			rewardBasedVideo.LoadAd (request, rewardAdId.GetPlatformBasedId());
			AdManager.DebugLog ("AdMob Reward Video Requesting");
		}

		public void ShowRewardVideo()
		{
			rewardBasedVideo.Show ();
			rewardVideoWasCalled = true;
				AdManager.DebugLog ("AdMob Reward Video Shown");
		}

		// ----------------------------------------------------
		private AdSize GetAdSize(AdMobAdSize adSize)
		{
			switch (adSize)
			{
			case AdMobAdSize.SmartBanner:
				return AdSize.SmartBanner;
			case AdMobAdSize.Banner:
				return AdSize.Banner;
			case AdMobAdSize.IABBanner:
				return AdSize.IABBanner;
			case AdMobAdSize.Leaderboard:
				return AdSize.Leaderboard;
			case AdMobAdSize.MediumRectangle:
				return AdSize.MediumRectangle;
			case AdMobAdSize.Custom:
				// Example: a custom size of 320 by 50 gives new AdSize(320, 50).
				return new AdSize (customAdSize.Width, customAdSize.Height);
			default:
				// Values outside the enum yield null.
				return null;
			}
		}

		public void RegisterEvents()
		{
			// isRegisteredEvents keeps handlers from being added twice. Objects that are still
			// null at this point get no handlers, which is why AdNetworks calls this after the
			// loads.
			if (!isRegisteredEvents) {

				isRegisteredEvents = true;

				if (interstitial != null)
				{
					interstitial.OnAdClosed += OnInterstitialAdClosed;
					interstitial.OnAdFailedToLoad += OnInterstitialAdFailedToLoad;
					interstitial.OnAdOpening += OnInterstitialAdOpening;
					interstitial.OnAdLeavingApplication += OnInterstitialAdLeavingApplication;
				}
				if (rewardBasedVideo != null)
				{
					rewardBasedVideo.OnAdClosed += OnRewardAdClosed;
					rewardBasedVideo.OnAdOpening += OnRewardAdOpening;
					rewardBasedVideo.OnAdFailedToLoad += OnRewardAdFailedToLoad;
					rewardBasedVideo.OnAdRewarded += OnAdRewarded;
					rewardBasedVideo.OnAdLoaded += OnAdLoaded;
					rewardBasedVideo.OnAdLeavingApplication += OnRewardAdLeavingApplication;
				}
			}
		}
		private void OnRewardAdLeavingApplication(object sender, EventArgs e)
		{
			AdManager.OnAdLeavingApplication ();
		}

		private void OnRewardAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
		{
			AdManager.OnAdFailedToLoad (this, AdType.RewardVideo);
		}

		private void OnRewardAdOpening(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Example: when the reward event arrives before the close, it reports true and clears
		/// rewardVideoWasCalled, so the call below reports nothing. A video closed early gets no
		/// reward event, so isRewarded is false and this reports false. The next video is then
		/// requested.
		/// </summary>
		private void OnRewardAdClosed(object sender, EventArgs e)
		{
			AdManager.OnAdClosed ();
			OnUserWatchedEntireVideoInternal (isRewarded);
			isRewarded = false;
			InitializeRewardVideo ();
		}

		void OnAdRewarded(object sender, Reward e)
		{
			isRewarded = true;
			OnUserWatchedEntireVideoInternal (true);
		}

		void OnUserWatchedEntireVideoInternal(bool rewarded)
		{
			if (rewardVideoWasCalled) {
				rewardVideoWasCalled = false;
				AdManager.OnRewarded (rewarded);
			}
		}

		private void OnInterstitialAdLeavingApplication(object sender, EventArgs e)
		{
			AdManager.OnAdLeavingApplication ();
		}

		private void OnInterstitialAdOpening(object sender, EventArgs e)
		{
		}

		private void OnInterstitialAdClosed(object sender, EventArgs e)
		{
			AdManager.OnAdClosed ();
			// The closed interstitial is replaced by a newly created and loaded one.
			this.FetchInterstitial();
		}

		private void OnInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
		{
			// Clearing the pending flag lets the next IsAvailableInterstitial start another fetch.
			isInterstitialRequested = false;
			AdManager.OnAdFailedToLoad (this, AdType.Interstitial);
		}

		private void OnAdLoaded(object sender, EventArgs args)
		{
		}

		public void DeregisterEvents()
		{
			if (interstitial != null)
			{
				interstitial.OnAdClosed -= OnInterstitialAdClosed;
				interstitial.OnAdFailedToLoad -= OnInterstitialAdFailedToLoad;
				interstitial.OnAdOpening -= OnInterstitialAdOpening;
				interstitial.OnAdLeavingApplication -= OnInterstitialAdLeavingApplication;
			}
			if (rewardBasedVideo != null)
			{
				rewardBasedVideo.OnAdClosed -= OnRewardAdClosed;
				rewardBasedVideo.OnAdOpening -= OnRewardAdOpening;
				rewardBasedVideo.OnAdFailedToLoad -= OnRewardAdFailedToLoad;
				rewardBasedVideo.OnAdRewarded -= OnAdRewarded;
				rewardBasedVideo.OnAdLoaded -= OnAdLoaded;
				rewardBasedVideo.OnAdLeavingApplication -= OnRewardAdLeavingApplication;
			}

			isRegisteredEvents = false;
		}
	}
}
