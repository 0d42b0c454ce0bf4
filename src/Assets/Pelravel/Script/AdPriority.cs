/*
 * Stores an ordered array of network names for each ad type, which Unity serializes, and answers
 * lookups against those arrays. Lookups hand back the stored arrays themselves, so callers share
 * them rather than getting copies. A lazily built list merges all three arrays for whole-platform
 * membership checks, while per-type checks scan one array linearly.
 */
using System;
using System.Collections.Generic;

namespace MelvoVel.Ads
{
	[Serializable]
	public class AdPriority
	{
		#region Variables

		[UnityEngine.SerializeField]
		private AdNetworks.Name[] banner;
		[UnityEngine.SerializeField]
		private AdNetworks.Name[] interstitial;
		[UnityEngine.SerializeField]
		private AdNetworks.Name[] rewardVideo;

		/// <summary>
		/// Filled once by GetAllNetworks and then reused, so later changes to the arrays are not
		/// reflected here.
		/// </summary>
		List<AdNetworks.Name> _allNetworkNames = new List<AdNetworks.Name>();

		#endregion
		public AdNetworks.Name[] GetNetworksByAdType(AdType type)
		{
			switch (type)
			{
			case AdType.Banner:
				return banner;
			case AdType.Interstitial:
				return interstitial;
			case AdType.RewardVideo:
				return rewardVideo;
			default:
				return null;
			}
		}

		public void GetNetworks(out AdNetworks.Name[] _banner, out AdNetworks.Name[] _interstital, out AdNetworks.Name[] _rewardVideo)
		{
			_banner 	= banner;
			_interstital = interstitial;
			_rewardVideo = rewardVideo;
		}

		/// <summary>
		/// Appends the banner, interstitial and reward arrays in that order and keeps duplicates:
		/// {A,B}, {B}, {} gives [A,B,B]. If all three arrays are empty, nothing is cached and the
		/// work repeats on every call.
		/// </summary>
		public List<AdNetworks.Name> GetAllNetworks()
		{
			if (_allNetworkNames == null || _allNetworkNames.Count <= 0) {
				_allNetworkNames.AddRange (banner);
				_allNetworkNames.AddRange (interstitial);
				_allNetworkNames.AddRange (rewardVideo);
			}
			return _allNetworkNames;
		}

		public void CheckNetworkAvailability(AdNetworks.Name networkName, out bool isBannerNetworkAvailable, out bool isInterstitialNetworkAvailable, out bool isRewardNetworkAvailable)
		{
			// Each flag starts false, so a network missing from a type reports false for it.
			isBannerNetworkAvailable 		= false;
			isInterstitialNetworkAvailable 	= false;
			isRewardNetworkAvailable 		= false;

			int length = banner.Length;

			for (int i = 0; i < length; i++) {
				if (banner [i] == networkName) {
					isBannerNetworkAvailable = true;
					break;
				}
			}

			length = interstitial.Length;

			for (int i = 0; i < length; i++) {
				if (interstitial [i] == networkName) {
					isInterstitialNetworkAvailable = true;
					break;
				}
			}

			length = rewardVideo.Length;

			for (int i = 0; i < length; i++) {
				if (rewardVideo [i] == networkName) {
					isRewardNetworkAvailable =  true;
					break;
				}
			}
		}

		public bool IsNetworkAvailable(AdType type, AdNetworks.Name name)
		{
			AdNetworks.Name[] networks = GetNetworksByAdType (type);

			for (int i = 0; i < networks.Length; i++) {
				if (networks [i] == name) {
					return true;
				}
			}

			return false;
		}
	}
}
