/*
 * Acts as a static front end for banner, interstitial and rewarded ads. Initialize loads
 * AdSettings, attaches an AdManagerMono to the given persistent object and passes the platform's
 * priorities to the AdNetworks held in settings. After that, the Show and IsAvailable calls
 * forward to those networks, but only while init is set. Network code reports results back through
 * OnRewarded, OnAdClosed, OnAdFailedToLoad and OnAdLeavingApplication. These run the one-shot
 * callbacks stored by the last Show call and then the handlers set by SetEventListener. All state
 * is static, so every caller shares it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

namespace MelvoVel.Ads
{
	public sealed class AdManager
	{

		#region Variables
		private static bool init = false;
		private static bool isAdRemoved;

		private static AdManagerMono mono;

		/// <summary>
		/// Callbacks stored by the latest Show call. Each paired flag below is cleared just before
		/// its callback runs, so a stored action fires at most once even if the network reports the
		/// event twice.
		/// </summary>
		private static Action<bool> _onRewarded;
		private static Action _onAdClosed;
		private static Action _onAdLeavingApplication;

		private static bool onRewardedCallback;
		private static bool onAdClosedCallback;
		private static bool onAdLeavingApplicationCallback;

		private static IAdCloseHandler adCloseHandler;
		private static IAdFailHandler adFailHandler;
		private static IAdLeaveAppHandler adLeaveHandler;
		private static IAdRewardHandler adRewardHandler;

		private static AdSettings settings;
		#endregion

		#region BaseMethods

		public static bool IsInitialized() {
			return init;
		}

		/// <summary>
		/// Each interface is taken with as, so a listener that implements only some of them leaves
		/// the others null and those events are skipped. A later call replaces all four handlers,
		/// and passing null clears them.
		/// </summary>
		public static void SetEventListener(MonoBehaviour listener) {
			adCloseHandler 	= listener as IAdCloseHandler;
			adFailHandler 	= listener as IAdFailHandler;
			adLeaveHandler 	= listener as IAdLeaveAppHandler;
			adRewardHandler = listener as IAdRewardHandler;
		}
		#endregion

		public static bool IsAdRemoved()
		{
			return isAdRemoved;
		}

		/// <summary>
		/// A second call still updates isAdRemoved but returns early with false, so settings and
		/// networks are set up only once. When ads are removed, init stays false, and every later
		/// Show call does nothing and every IsAvailable call returns false.
		/// </summary>
		public static void Initialize(GameObject dontDestroyObject, bool _isAdRemoved = false, Action<bool> onInitCallback = null)
		{
			isAdRemoved = _isAdRemoved;

			if (init) {
				if (onInitCallback != null) {
					onInitCallback (false);
				}
				return;
			}

			if (!isAdRemoved) {

				init = true;
				settings = AdSettings.GetInstance();
				mono = dontDestroyObject.GetComponent <AdManagerMono> ();

				if (mono == null)
					mono = dontDestroyObject.AddComponent <AdManagerMono> ();

				// The object's name is registered as the AppLovin listener target, and the
				// AdManagerMono found or added above lives on that same object.
				mono.SetApplovinAd (dontDestroyObject.name, settings.networks.applovin);
				// This must run before ShowBanner, because banner selection reads the priority
				// arrays that this call fills.
				settings.networks.Initialize(settings.priorities);
				settings.networks.ShowBanner();

				if (onInitCallback != null) {
					onInitCallback (true);
				}

			} else {
				if (onInitCallback != null) {
					onInitCallback (false);
				}
			}
		}

		public static bool IsAvailableRewardVideo()
		{
			if (init) {
				return settings.networks.IsAvailableRewardVideo();
			} else {
				return false;
			}
		}

		public static bool IsAvailableInterstitial()
		{
			if (init) {
				return settings.networks.IsAvailableInterstitial();
			} else {
				return false;
			}
		}

		/// <summary>
		/// Only sets the flag; it neither clears init nor hides a banner that is already shown.
		/// </summary>
		public static void RemoveAd(bool value){
			isAdRemoved = value;
		}

		public static void ShowBanner()
		{
			if (!init)
				return;
			settings.networks.ShowBanner();
		}

		public static void HideBanner()
		{
			if (!init)
				return;
			settings.networks.HideBannerAd();
		}

		public static void ShowInterstitial(Action onAdClosed = null, Action onAdLeavingApplication = null)
		{
			if (!init)
				return;

			if (onAdClosed != null) {
				onAdClosedCallback = true;
				_onAdClosed = onAdClosed;
			}
			if (onAdLeavingApplication != null) {
				onAdLeavingApplicationCallback = true;
				_onAdLeavingApplication = onAdLeavingApplication;
			}

			settings.networks.ShowInterstitial();
		}

		public static void ShowRewardVideo(Action<bool> onRewarded = null, Action onAdClosed = null, Action onAdLeavingApplication = null)
		{
			if (!init)
				return;
			
			settings.networks.ShowRewardVideo();

			if (onRewarded != null) {
				onRewardedCallback = true;
				_onRewarded = onRewarded;
			}
			if (onAdClosed != null) {
				onAdClosedCallback = true;
				_onAdClosed = onAdClosed;
			}
			if (onAdLeavingApplication != null) {
				onAdLeavingApplicationCallback = true;
				_onAdLeavingApplication = onAdLeavingApplication;
			}
		}

		/// <summary>
		/// The stored callback runs first and then the listener handler, which receives every
		/// result whether or not a callback was passed.
		/// </summary>
		public static void OnRewarded(bool rewarded)
		{
			if (onRewardedCallback && _onRewarded != null) {
				onRewardedCallback = false;
				_onRewarded (rewarded);
			}

			if (adRewardHandler != null) {
				adRewardHandler.OnAdRewarded (rewarded);
			}
		}

		public static void OnAdClosed()
		{
			if (onAdClosedCallback && _onAdClosed != null) {
				onAdClosedCallback = false;
				_onAdClosed ();
			}
			
			if (adCloseHandler != null) {
				adCloseHandler.OnAdClosed ();
			}
		}

		public static void OnAdFailedToLoad(IAdNetwork network, AdType type)
		{
			if (adFailHandler != null) {
				adFailHandler.OnAdFailedToLoad (network, type);
			}
		}

		public static void OnAdLeavingApplication()
		{
			if (onAdLeavingApplicationCallback && _onAdLeavingApplication != null) {
				onAdLeavingApplicationCallback = false;
				_onAdLeavingApplication ();
			}
			if (adLeaveHandler != null) {
				adLeaveHandler.OnAdLeavingApplication ();
			}
		}

		public static	void DebugLog(string text)
		{
			if (settings.debug)
				UnityEngine.Debug.Log (text);
		}
	}
}
