/*
 * Holds the AdMob and AppLovin network objects and chooses between them using the platform's
 * priority lists. Initialize fills the network array and the banner, interstitial and reward
 * priority arrays. It then sets up each enabled network that the platform's priority reports for
 * banner, interstitial or reward. Show calls walk a priority list and use the first network that
 * reports itself ready, and the availability checks use the same walk. Most other methods read the
 * arrays Initialize fills, so Initialize must come first.
 */
using UnityEngine;

using System;

using GoogleMobileAds.Api;

namespace MelvoVel.Ads
{
	[Serializable]
	public class AdNetworks
	{
		public enum Name
		{
			AdMob,
			Applovin
		}

		public AdMobAd adMob = new AdMobAd();
		public AppLovinAd applovin = new AppLovinAd();

		/// <summary>
		/// Must match the number of entries Initialize places in networkArray, because the lookups
		/// loop up to this count.
		/// </summary>
		const int totalNetwork = 2; // Total ad network(s) existing on project. 
		IAdNetwork[] networkArray = new IAdNetwork[totalNetwork];


		private Name[] bannerPriority;
		private Name[] interstitalPriority;
		private Name[] rewardVideoPriority;

		private AdPriorities adPriorities;

		#region Get & Set
		public bool IsAvailableRewardVideo()
		{
			int length = rewardVideoPriority.Length;

			// Checking availability has side effects: a network that is not ready starts a load.
			// Example: with [AdMob, Applovin] and no AdMob video loaded, AdMob requests one and
			// returns false, and then AppLovin is checked.
			if (length > 0) {

				for (int i = 0; i < length; i++) {
					IRewardVideoAd video = GetAdNetworkByName <IRewardVideoAd> (rewardVideoPriority [i]);
					if (video != null && video.IsAvailableRewardVideo ()) {
						return true;
					}
				}
				return false;
			} else {
				return false;
			}
		}

		public bool IsAvailableInterstitial()
		{
			int length = interstitalPriority.Length;

			if (length > 0) {
				for (int i = 0; i < length; i++) {
					IInterstitialAd interstitial = GetAdNetworkByName <IInterstitialAd> (interstitalPriority [i]);
					if (interstitial != null && interstitial.IsAvailableInterstitial ()) {
						return true;
					}
				}
				return false;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Returns the first network with that name cast to T. The result is null when that network
		/// lacks the interface, for example Applovin asked for IBannerAd.
		/// </summary>
		private T GetAdNetworkByName<T>(Name name) where T : class
		{
			for (int i = 0; i < totalNetwork; i++) {
				if (networkArray [i].GetName () == name) {
					return networkArray [i] as T;
				}
			}
			return default (T);
		}

		private IAdNetwork GetAdNetworkByName(Name name)
		{
			for (int i = 0; i < totalNetwork; i++) {
				if (networkArray [i].GetName () == name) {
					return networkArray [i];
				}
			}
			return null;
		}
		#endregion

		public void Initialize(AdPriorities adPrioriries)
		{
			networkArray[0] = adMob;
			networkArray[1] = applovin;

			adPriorities = adPrioriries;
			adPrioriries.GetNetworkNames (out bannerPriority, out interstitalPriority, out rewardVideoPriority);

			for (int i = 0; i < totalNetwork; i++) {
				
				if (networkArray [i].IsEnable ()) {

					bool isBannerNetworkAvailable 		= false;
					bool isInterstitialNetworkAvailable = false;
					bool isRewardNetworkAvailable 		= false;

					// A network the platform's priority does not report for any ad type is neither
					// initialized nor given event handlers.
					adPrioriries.GetAdPriority ().CheckNetworkAvailability (networkArray [i].GetName (), out isBannerNetworkAvailable, out isInterstitialNetworkAvailable, out isRewardNetworkAvailable);

					if (isBannerNetworkAvailable || isInterstitialNetworkAvailable || isRewardNetworkAvailable) {

						networkArray [i].InitializeSdk();

						if (isBannerNetworkAvailable) {
							IBannerAd banner = networkArray [i] as IBannerAd;
							if (banner != null) {
								banner.InitializeBanner ();
							}
						}

						if (isInterstitialNetworkAvailable) {
							IInterstitialAd interstitial = networkArray [i] as IInterstitialAd;
							if (interstitial != null) {
								interstitial.FetchInterstitial ();
							}
						}

						if (isRewardNetworkAvailable) {
							IRewardVideoAd video = networkArray [i] as IRewardVideoAd;
							if (video != null) {
								video.InitializeRewardVideo ();
							}
						}

						// Registered after the loads above, so the objects those loads create
						// exist to attach handlers to.
						networkArray [i].RegisterEvents ();
					}	
				}
			}
		}

		public void ShowRewardVideo()
		{
			int length = rewardVideoPriority.Length;

			for (int i = 0; i < length; i++) {
				IRewardVideoAd video = GetAdNetworkByName <IRewardVideoAd> (rewardVideoPriority [i]);
				if (video != null && video.IsAvailableRewardVideo ()) {
					video.ShowRewardVideo ();
					break;
				}
			}
		}

		public void ShowInterstitial()
		{
			int length = interstitalPriority.Length;

			for (int i = 0; i < length; i++) {
				IInterstitialAd interstitial = GetAdNetworkByName <IInterstitialAd> (interstitalPriority [i]);
				if (interstitial != null && interstitial.IsAvailableInterstitial ()) {
					interstitial.ShowInterstitial ();
					break;
				}
			}
		}

		// Banner
		public void ShowBanner()
		{
			int length = bannerPriority.Length;

			for (int i = 0; i < length; i++) {
				IBannerAd banner = GetAdNetworkByName <IBannerAd> (bannerPriority [i]);
				// Only the first enabled banner network in priority order is shown. Unlike
				// interstitials, banner readiness is not checked.
				if (banner != null && GetAdNetworkByName (bannerPriority [i]).IsEnable ()) {
					banner.ShowBanner ();
					break;
				}
			}
		}

		public void HideBannerAd()
		{
			// Hides the banner on every banner-capable network, not only the one that was shown.
			for (int i = 0; i < totalNetwork; i++)
			{
				IBannerAd banner = networkArray[i] as IBannerAd;
				if (banner != null)
				{
					banner.HideBanner ();
				}
			}
		}

		public void DeregisterEvents()
		{
			for (int i = 0; i < totalNetwork; i++)
			{
				networkArray[i].DeregisterEvents();
			}
		}
	}
}
