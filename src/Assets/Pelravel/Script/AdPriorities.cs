using System;
using System.Collections.Generic;

namespace MelvoVel.Ads
{
	[Serializable]
	public class AdPriorities
	{
		public enum Device
		{
			Android,
			iOS
		}

		public AdPriority android;
		public AdPriority ios;

		public AdNetworks.Name[] GetNetworkNamesByAdType(AdType type)
		{
			return GetAdPriority ().GetNetworksByAdType (type);
		}

		public void GetNetworkNames(out AdNetworks.Name[] banner, out AdNetworks.Name[] interstital, out AdNetworks.Name[] rewardVideo)
		{
			GetAdPriority ().GetNetworks (out banner, out interstital, out rewardVideo);
		}

		public AdPriority GetAdPriority()
		{
			#if UNITY_IPHONE
			return ios;
			#else
			return android;
			#endif
		}

		public List<AdNetworks.Name> GetAllAdNetworkNames()
		{
			return GetAdPriority ().GetAllNetworks ();
		}

		public bool IsNetworkNameAvailable(AdNetworks.Name adNetworkName)
		{
			List<AdNetworks.Name> networks = GetAllAdNetworkNames ();
			for (int i = 0; i < networks.Count; i++) {
				if (networks [i] == adNetworkName) {
					return true;
				}
			}
			return false;
		}
	}
}
