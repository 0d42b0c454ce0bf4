/*
 * Contracts for an ad layer. A network sets up its SDK and registers or deregisters its events.
 * Banner, interstitial and reward video formats each have their own interface. Listener interfaces
 * receive close, load failure, leaving the app, reward and scheme events.
 */
namespace MelvoVel.Ads
{
	public enum AdType
	{
		Banner,
		Interstitial,
		RewardVideo
	}

	public interface IAdNetwork
	{
		AdNetworks.Name GetName();
		bool IsEnable();
		void InitializeSdk();
		void RegisterEvents();
		void DeregisterEvents();
	}

	public interface IBannerAd
	{
		void InitializeBanner();
		void ShowBanner();
		void HideBanner();
	}

	public interface IInterstitialAd
	{
		bool IsAvailableInterstitial();
		void FetchInterstitial();
		void ShowInterstitial();
	}

	public interface IRewardVideoAd
	{
		bool IsAvailableRewardVideo();
		void InitializeRewardVideo();
		void ShowRewardVideo();
	}

	public interface IAdCloseHandler
	{
		void OnAdClosed();
	}

	public interface IAdFailHandler
	{
		/// <summary>
		/// Passing both the network and the AdType lets one handler tell which source and which
		/// format failed to load.
		/// </summary>
		void OnAdFailedToLoad(IAdNetwork network, AdType type);
	}

	public interface IAdLeaveAppHandler
	{
		void OnAdLeavingApplication();
	}

	public interface IAdRewardHandler
	{
		void OnAdRewarded(bool success);
	}

	public interface ISchemeEventsHandler
	{
		void OnWowScheme();
		void OnRateAppScheme();
		void OnInterstitialScheme();
		void OnExpertCoinReviveScheme();
		void OnExpertVideoReviveScheme();
		void OnPeriodicCoinReviveScheme();
		void OnPeriodicVideoReviveScheme();
		void OnPendingVideoReviveScheme();
		void OnPendingPeriodicCoinScheme(int tookAmount);
	}
}
