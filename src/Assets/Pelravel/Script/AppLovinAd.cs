/*
 * Wraps the static AppLovin plugin calls as one network for interstitial and rewarded ads, with an
 * enable switch and an SDK key taken from the platform-specific Id.
 */
using UnityEngine;
using System;

namespace MelvoVel.Ads
{
	[Serializable]
	public class AppLovinAd : IAdNetwork, IInterstitialAd, IRewardVideoAd
	{
		[SerializeField]
		bool enable = true;
		[SerializeField]
		AdNetworks.Name networkName = AdNetworks.Name.Applovin;
		[SerializeField]
		Id id;

		bool isRegisteredEvents;
		bool init;

		public AdNetworks.Name GetName()
		{
			return networkName;
		}

		public bool IsEnable()
		{
			return enable;
		}

		public void SetIds(Id id)
		{
			this.id = id;
		}

		public bool IsAvailableRewardVideo()
		{
			if (!enable) {
				AdManager.DebugLog ("Applovin Not Enable");
				return false;
			}
			// A not-ready answer also starts a rewarded load, so a later check can succeed without
			// a separate request. The interstitial check below works the same way through
			// FetchInterstitial.
			if (AppLovin.IsIncentInterstitialReady()) {
				AdManager.DebugLog ("AppLovin RewardVideo Available");
				return true;
			} else {
				AdManager.DebugLog ("Applovin RewardVideo Not Available");
				InitializeRewardVideo ();
				return false;
			}
		}

		public bool IsAvailableInterstitial()
		{
			if (!enable) {
				AdManager.DebugLog ("Applovin Not Enable");
				return false;
			}
			if (AppLovin.HasPreloadedInterstitial()) {
				AdManager.DebugLog ("AppLovin Interstitial Available");
				return true;
			} else {
				AdManager.DebugLog ("AppLovin Interstitial Not Available");
				FetchInterstitial ();
				return false;
			}
		}

		public void InitializeSdk()
		{
			// init guards the key and SDK setup, so repeated calls from AdNetworks set them up
			// only once.
			if (!init) {
				init = true;
				AppLovin.SetSdkKey (id.GetPlatformBasedId ());
				AppLovin.InitializeSdk ();
			}
		}

		public void InitializeRewardVideo()
		{
			AppLovin.LoadRewardedInterstitial ();
			AdManager.DebugLog ("Applovin Reward Video Requesting");
		}
		
		public void ShowRewardVideo()
		{
			AppLovin.ShowRewardedInterstitial ();
			AdManager.DebugLog ("Applovin Reward Video Shown");
		}

		public void FetchInterstitial()
		{
			AppLovin.PreloadInterstitial ();
			AdManager.DebugLog ("Applovin Interstitial Requesting");
		}

		public void ShowInterstitial()
		{
			AppLovin.ShowInterstitial ();
			AdManager.DebugLog ("Applovin Interstital Shown");
		}

		public void RegisterEvents()
		{

		}

		public void DeregisterEvents()
		{
			
		}
	}
}
