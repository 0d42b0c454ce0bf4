/*
 * Translates AppLovin's string events into AdManager calls for the AppLovin network. After an
 * interstitial or rewarded ad is hidden, it asks that network to load the next one.
 */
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

		private void onAppLovinEventReceived(string eventName) {
			AdManager.DebugLog ("Applovin Event : " + eventName);
			// Branches are tested in order with Contains, so an event name matching several keys
			// is handled only by the first. DISPLAYED events land in this empty branch and so
			// trigger none of the later ones.
			if (eventName.Contains ("DISPLAYED"))
			{
				
			}
			else if (eventName.Contains ("HIDDENINTER"))
			{
				AdManager.OnAdClosed ();
				applovin.FetchInterstitial ();
			}
			// Some interstitial ad events do not return the name of the ad (i.e. LOADFAILED)
			else if (String.Equals (eventName, "LOADINTERFAILED"))
			{
				AdManager.OnAdFailedToLoad (applovin, AdType.Interstitial);
			}
			// Ad Video Events ..
			else if (eventName.Contains ("REWARDREJECTED")){
				AdManager.OnRewarded (false);
			}
			else if (eventName.Contains ("USERCLOSEDEARLY")) {
				AdManager.OnRewarded (false);
			}
			else if (eventName.Contains ("REWARDAPPROVEDINFO")) {
				AdManager.OnRewarded (true);
			}
			else if (eventName.Contains ("LOADREWARDEDFAILED")) {
				AdManager.OnAdFailedToLoad (applovin, AdType.RewardVideo);
			}
			else if (eventName.Contains ("HIDDENREWARDED")) {
				AdManager.OnAdClosed ();
				applovin.InitializeRewardVideo ();
			}
			// Handling Application Leave.
			else if (eventName.Contains ("CLICKED")) {
				AdManager.OnAdLeavingApplication ();
			}
		}
	}
}
