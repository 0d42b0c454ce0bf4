using UnityEngine;
using System;

namespace MelvoVel.Ads
{
	public class AdManagerMono : MonoBehaviour
	{
		private AppLovinAd applovin;

		public void SetApplovinAd(string gameObjectToNotify, AppLovinAd applovin){
			AppLovin.SetUnityAdListener (gameObjectToNotify);
			this.applovin = applovin;
		}

		private void onAppLovinEventReceived(string events) {
			AdManager.Debug ("Applovin Event : " + events);
			if (events.Contains ("DISPLAYED"))
			{
				
			}
			else if (events.Contains ("HIDDENINTER"))
			{
				AdManager.OnAdClosed ();
				applovin.FetchInterstitial ();
			}
			// Some interstitial ad events do not return the name of the ad (i.e. LOADFAILED)
			else if (String.Equals (events, "LOADINTERFAILED"))
			{
				AdManager.OnAdFailedToLoad (applovin, AdType.Interstitial);
			}
			// Ad Video Events ..
			else if (events.Contains ("REWARDREJECTED")){
				AdManager.OnRewarded (false);
			}
			else if (events.Contains ("USERCLOSEDEARLY")) {
				AdManager.OnRewarded (false);
			}
			else if (events.Contains ("REWARDAPPROVEDINFO")) {
				AdManager.OnRewarded (true);
			}
			else if (events.Contains ("LOADREWARDEDFAILED")) {
				AdManager.OnAdFailedToLoad (applovin, AdType.RewardVideo);
			}
			else if (events.Contains ("HIDDENREWARDED")) {
				AdManager.OnAdClosed ();
				applovin.InitializeRewardVideo ();
			}
			// Handling Application Leave.
			else if (events.Contains ("CLICKED")) {
				AdManager.OnAdLeavingApplication ();
			}
		}
	}
}
