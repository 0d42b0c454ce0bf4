/*
 * Runs the main menu screen and relays game-flow events. On opening, it resets the camera,
 * background, platforms and player, then Refresh registers this object as the listener for ad,
 * store, scheme and game-end events and fills in the localized score and balance texts. After a
 * game, DidGameEnd passes stats to SchemeManager, whose callbacks land in the On...Scheme methods
 * to show revive buttons, modals or ads. Play shrinks the menu and opens the gameplay panel,
 * normally or for a revive. UiManager.eligibleForClick is a shared click gate that several of
 * these handlers turn off and on.
 */
using System;
using System.Text;
using UnityEngine;
using MelvoVel.Foundation;
using UnityEngine.UI;
using MelvoVel.Ads;
using MelvoVel.Store;
using com.thecyravan;
using com.thecyravan.services.PushNotificationService;
using Facebook.Unity;

public class MenuUi : UiView, IAdCloseHandler, IAdRewardHandler, IGameDidEndHandler, ISchemeEventsHandler, IStoreBalanceChangeHandler, IStoreBalanceInsufficientHandler
{
	#region VARIABLE DECLARATION
	//Panels
	public Panel tutorialPanel;
	public Panel[] panels;
	public GameplayPanel gameplayPanel;

	//State Engine Objects
	public Parallaxer parallaxer;
	public Player player;
	public PlatformFactory platformFactory;
	public BackgroundManager backgroundManager;
	public SmoothFollow smoothFollow;
	public PeriodicRevivalButton periodicRevivalButton;

	[Header("Animator")]
	public Animator playButtonAnimator;
	public Animator[] layoutButtonAnimators;

	[Header("RectTransform Reference")]
	public RectTransform logoRect;
	public RectTransform playButtonRect;
	public RectTransform scoreInfoRect;
	public RectTransform layoutButtons;
	public RectTransform balanceInfoRect;

	[Header("Text Reference")]
	public Text bestScoreCelebrationText;
	public Text bestScore;
	public Text score;
	public Text balance;
	public Text moregameText;

	public GiftOffer giftOffer;

	public Transform bestScoreCelebration;
	public ParticleSystem bestScoreCelebrationParticles;
	public GameObject[] objects;
	public Canvas mainCanvas;
	public Camera mainCamera;

	/// <summary>
	/// Set while the balance shake runs, so that repeated insufficient-balance events don't start
	/// overlapping shakes.
	/// </summary>
	bool isBalanceTextAnimating;
	/// <summary>
	/// Reusable loop bounds that hold array lengths.
	/// </summary>
	int count, tempTotal;
	/// <summary>
	/// Rest and side positions for the balance shake; only x differs, swinging between -15 and +15
	/// around 0.
	/// </summary>
	Vector2 balanceAnimInitPos = new Vector2(0, -65f);
	Vector2 balanceAnimStartPos = new Vector2(-15f, -65f);
	Vector2 balanceAnimEndPos = new Vector2(15f, -65f);
	/// <summary>
	/// The balance panel slides from x -215 (shown) to x -500 (hidden) during Play's exit
	/// animation, and OnUiViewOpening puts it back at the shown position.
	/// </summary>
	Vector2 balanceHiddenPos = new Vector2(-500f, 90f);
	Vector2 balanceShownPos = new Vector2(-215f, 90f);
	Vector2 layoutButtonStartPos = new Vector2(0, 25f);
	Vector2 layoutButtonEndPos = new Vector2(0, -400f);

	/// <summary>
	/// Hashed once so each layout button animator can play this state without hashing the string
	/// again.
	/// </summary>
	int layoutAnimatorHash = Animator.StringToHash("menu_layout_button");

	/// <summary>
	/// A single static builder shared by every Refresh string; its Length is reset to 0 before each
	/// use.
	/// </summary>
	static StringBuilder stringBuilder = new StringBuilder();
	#endregion

	#region PUBLIC METHODS
	/// <summary>
	/// Plays the not-enough-currency sound and shakes the balance panel; the callback clears the
	/// flag once the shake finishes.
	/// </summary>
	public void OnStoreBalanceInsufficient(int currentBalance)
	{
		if (isBalanceTextAnimating)
		{
			return;
		}

		isBalanceTextAnimating = true;

		SoundManager.Play(SoundName.NotEnoughCurrency);

		Helper.Shake (balanceInfoRect, this, balanceAnimInitPos, balanceAnimStartPos, balanceAnimEndPos, 0.08f, 3, () =>
		              {
			isBalanceTextAnimating = false;
		});
	}

	public MonoBehaviour GetMono()
	{
		return this;
	}

	/// <summary>
	/// Counts the balance text up from the previous value to the new one, e.g. balance 105 with 25
	/// added animates 80 to 105. A coin-type revive button is hidden once the balance falls below
	/// the scheme's minimum.
	/// </summary>
	public void OnStoreBalanceChanged(int balance, int amountAdded)
	{
		Helper.Animate(this.balance, this, 0.5f, balance - amountAdded, balance);
		if(periodicRevivalButton.IsActive() && periodicRevivalButton.GetButtonType() == PeriodicRevivalButton.Type.Coin && StoreManager.GetBalance() < AdSettings.GetInstance().schemeSettings.minBalance)
		{
			periodicRevivalButton.SetActive(false);
		}

		// Rechecks the random-character button after every balance change.
		giftOffer.ShowRandomCharacterButton ();
	}
	
	/// <summary>
	/// Runs when a game ends. The elapsed time is added to the total before the stats are read. The
	/// best score goes to the leaderboard and Facebook, and SchemeManager receives the full set of
	/// numbers, including ad availability, to pick what to offer next.
	/// </summary>
	public void DidGameEnd(GameState gameState)
	{
		int currentScore = StatManager.GetCurrentScore();
		float elapsedTime = GameManager.GetCurrentGameElapsedTime();
		StatManager.AddTotalTimeSpent(elapsedTime);
		int totalPlayed = StatManager.GetTotalPlayed();
		int bestScore = StatManager.GetBestScore();
		GameCenterManager.ReportScore(LevelManager.GetSelectedLevelIndex(), currentScore, null);

		FBActionHandler.Instance.SendScore (bestScore);

		// Whether the remove-ads product was bought is passed to the scheme decision.
		bool hasBought = StoreManager.HasBought("com.thecyravan.boowee.removead");
		SchemeManager.Execute(totalPlayed, elapsedTime, currentScore, bestScore, StoreManager.GetBalance(), hasBought, AdManager.IsAvailableRewardVideo(), AdManager.IsAvailableInterstitial());
		MelvoVel.HouseAd.FeaturedAdUi.Show(totalPlayed);
	}

	/// <summary>
	/// Back is handled in priority order: an open notification popup, then the gameplay panel. Only
	/// if clicks are allowed does it go on to close a modal, close the current menu panel, handle
	/// an open modal during play, or finally offer the quit modal.
	/// </summary>
	public override void OnBackButtonPressed ()
	{
		base.OnBackButtonPressed ();
		if (PushNotification.Instance!=null && PushNotification.isNotificationPopUpOpen) 
		{
			PushNotification.Instance.HideNotification ();
		}
		else if (Panel.GetCurrentPanel () && Panel.GetCurrentPanel().name.Equals ("gameplay_panel")) 
		{
			gameplayPanel.OnBackButtonPressed ();
		}
		else if ((UiManager.eligibleForClick))
		{
			if(ModalManager.isOpenModal)
			{
				ModalManager.CloseModal();
			}
			else if(Panel.GetCurrentPanel() && !GameManager.IsPlay())
			{
				// Closes the first open panel that matches the current panel and stops there.
				tempTotal = panels.Length;
				for(int i = 0; i < tempTotal; i++)
				{
					if(panels[i].IsOpen() && panels[i].Equals(Panel.GetCurrentPanel()))
					{
						panels[i].Close();
						break;
					}
				}
			}
			else if(Panel.GetCurrentPanel() && GameManager.IsPlay())
			{
				if(ModalManager.isOpenModal)
				{
					ModalManager.CloseModal();
				}
				else if(!GameManager.IsPlay())
				{
					ModalManager.DisplayPauseModal();
				}
			}
			else if(!Panel.GetCurrentPanel() && !GameManager.IsPlay())
			{
				ModalManager.DisplayQuitModal();
			}
		}
	}

	/// <summary>
	/// Clicks reach the gameplay panel only while it is open.
	/// </summary>
	public override void OnMouseClicked()
	{
		base.OnMouseClicked ();
		
		if(gameplayPanel.IsOpen())
		{
			gameplayPanel.OnMouseClicked();
		}
	}
	
	/// <summary>
	/// Re-registers this view as the event listener for all four managers and rebuilds the texts
	/// from current stats; OnUiViewOpening calls it as its last step.
	/// </summary>
	public void Refresh()
	{
		periodicRevivalButton.SetActive (false);
		AdManager.SetEventListener(this);
		StoreManager.SetEventListener(this);
		SchemeManager.SetEventListener(this);
		GameManager.SetEventListener(this);

		LocaleManager.Translate (moregameText, "more_games");

		string best = LocaleManager.Translate ("best");
		string scoreValue = LocaleManager.Translate ("score");

		stringBuilder.Length = 0;
		// Builds a two-line label: the translated "best" above the translated "score".
		stringBuilder.Append (best).Append ("\n").Append (scoreValue);
		bestScoreCelebrationText.text = stringBuilder.ToString ();

		stringBuilder.Length = 0;
		stringBuilder.Append (scoreValue).Append ("\n").Append (StatManager.GetCurrentScore ());
		score.text = stringBuilder.ToString ();

		stringBuilder.Length = 0;
		stringBuilder.Append (best).Append ("\n").Append (StatManager.GetBestScore ());
		bestScore.text = stringBuilder.ToString ();

		balance.text = StoreManager.GetBalance().ToString();
		
		periodicRevivalButton.UpdateUIText();
		
		// The celebration plays once: it is cleared right after, so a later Refresh takes the else
		// branch and keeps the effect hidden.
		if(StatManager.IsTimeForBestScoreCelebration())
		{
			SoundManager.Play(SoundName.Celebration);
			bestScoreCelebrationParticles.gameObject.SetActive (true);			
			bestScoreCelebrationParticles.Play ();
			bestScoreCelebration.gameObject.SetActive (true);
			// The callback writes each animated value into the celebration's local scale.
			Helper.Animate(this, new Vector2(1.8f, 1.8f), new Vector2(0.8f, 0.8f), VECTOR.V2_1, 0.15f, (current, value) => 
			               {
				bestScoreCelebration.localScale = current;
			});
			StatManager.ClearBestScoreCelebration();
		}
		else
		{
			bestScoreCelebration.gameObject.SetActive(false);
			bestScoreCelebrationParticles.gameObject.SetActive (false);
		}

		giftOffer.ShowFreeGiftButton ();
		giftOffer.ShowRandomCharacterButton ();

		// Cancels the current player's pending invokes before restarting the idle jump animation.
		Player.GetCurrentPlayer ().CancelInvoke ();
		Player.GetCurrentPlayer().PlayJumpAnim ();
	}
	
	/// <summary>
	/// Undoes Play's exit animation by restoring full scale and the shown balance position. It then
	/// rebinds to the current main camera and resets the world. It reloads the last used character,
	/// which is null if the stored item isn't a Character.
	/// </summary>
	public override void OnUiViewOpening()
	{
		base.OnUiViewOpening();
		
		gameplayPanel.gameObject.SetActive(false);
		logoRect.localScale = VECTOR.V3_1;
		playButtonRect.localScale = VECTOR.V3_1;
		scoreInfoRect.localScale = VECTOR.V3_1;
		balanceInfoRect.anchoredPosition = balanceShownPos;

		mainCamera = Camera.main;
		mainCanvas.worldCamera = mainCamera;

		parallaxer.ResetTarget (mainCamera.transform);
		backgroundManager.Reset();
		platformFactory.ResetFactory();
		player.gameObject.SetActive(true);
		player.ResetPlayer();

		Character character = StoreManager.GetLastUseItem(StoreName.Character) as Character;

		Player.ReloadCurrentPlayerData(character);

		// The follow component comes from the new camera and is handed to the player before the
		// camera is reset onto the player.
		smoothFollow = mainCamera.GetComponent<SmoothFollow>();
		player.smoothFollow = smoothFollow;
		smoothFollow.ResetCam(player.transform);

		count = layoutButtonAnimators.Length;

		for(int i = 0; i < count; i++)
		{
			// Starts each layout button animation at a random normalized time so the buttons don't
			// move in sync.
			layoutButtonAnimators[i].Play(layoutAnimatorHash, -1, UnityEngine.Random.Range(0f, 1f));
		}

		Refresh();
	}

	public void OnAdRewarded(bool success)
	{

	}

	/// <summary>
	/// Hides a video-type revive button once no reward video is left, and restarts the interstitial
	/// scheme counter after any ad closes.
	/// </summary>
	public void OnAdClosed()
	{
		if(periodicRevivalButton.IsActive() && periodicRevivalButton.GetButtonType() == PeriodicRevivalButton.Type.Video && !AdManager.IsAvailableRewardVideo())
		{
			periodicRevivalButton.SetActive(false);
		}

		SchemeManager.ResetInterstitialSchemeCounter();
	}

	public override void OnUiViewClosing()
	{
		base.OnUiViewClosing();

		FBActionHandler.Instance.ShowFriendListUI(false);
	}
	
	public override void OnUiViewCloseFinish()
	{
		base.OnUiViewCloseFinish();
		
		if (bestScoreCelebration != null)
		{
			bestScoreCelebration.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reopens the click gate when a Facebook event arrives.
	/// </summary>
	private void FBEventHandler(FB_EVENTS events)
	{
		UiManager.eligibleForClick = true;
	}

	/// <summary>
	/// Also toggles the extra scene objects together with the view.
	/// </summary>
	public override void SetActive (bool value, bool raiseEvent = true)
	{
		base.SetActive (value, raiseEvent);

		SetActiveObjects (objects, value);	
	}

	/// <summary>
	/// Static, so the count is shared by all instances; it counts only Play calls that get past the
	/// click gate and the tutorial check.
	/// </summary>
	static int playCount = 0;

	/// <summary>
	/// Returns early while clicks are blocked. On the first run it opens the tutorial panel instead
	/// of the game. The gameplay panel opens right away while the 0.15 s exit animation runs.
	/// </summary>
	public void Play(bool revivePlay = false)
	{
		if (!UiManager.eligibleForClick)
		{
			return;
		}

		Player.GetCurrentPlayer ().CancelJumpAnim ();
		if (!GameManager.FirstTutorialWasPlayed ()) 
		{
			UiManager.eligibleForClick = true;
			GameManager.SetFirstTutorial();
			tutorialPanel.Open ();
			return;
		}

		UiManager.eligibleForClick = false;
		playCount++;
		SoundManager.Play(SoundName.Button);

		// t goes from 0 to 1: at t = 0.5 the menu items are at half scale and the balance panel is
		// at (-357.5, 90).
		Helper.Animate(this, 0.15f, (t) =>
		               {
			Vector3 scale = Vector3.Lerp(VECTOR.V3_1, VECTOR.V3_0, t);
			logoRect.localScale = scale;
			playButtonRect.localScale = scale;
			scoreInfoRect.localScale = scale;
			balanceInfoRect.anchoredPosition = Vector2.Lerp(balanceShownPos, balanceHiddenPos, t);

			giftOffer.HideButtons(t);
		});

		if (revivePlay) 
		{
			// The revive button's click marks its pending scheme before the gameplay panel opens
			// for the revive.
			periodicRevivalButton.OnClick();
			UiManager.eligibleForClick = true;
			gameplayPanel.OpenForRevive ();
		}
		else {
			UiManager.eligibleForClick = true;
			gameplayPanel.Open();
		}
	}

	public void PlayTutorial()
	{
		if (!UiManager.eligibleForClick)
		{
			return;
		}

		GameManager.PlayTutorial (true);
		SoundManager.Play(SoundName.Button);
	}
	
	/// <summary>
	/// When an expert revive is declined, the periodic revive scheme is chosen again from the
	/// current balance, scores and video availability, and raised as an expert periodic event.
	/// </summary>
	private void ExpertReviveModalCancelAction()
	{
		int balance = StoreManager.GetBalance();
		int currentScore = StatManager.GetCurrentScore();
		int bestScore = StatManager.GetBestScore();
		bool isVideoAvailable = AdManager.IsAvailableRewardVideo();
		
		SchemeManager.SchemeType scheme = SchemeManager.PeriodicReviveScheme(balance, currentScore, bestScore, isVideoAvailable);
		SchemeManager.RaiseExpertPeriodicSchemeEvent(scheme);
	}

	public void OnExpertCoinReviveScheme()
	{
		// Accepting marks ExpertCoinRevive as pending and starts a revive play; declining goes
		// through the cancel action.
		ModalManager.DisplayExpertCoinReviveModal(delegate() 
	      { 
	      	SchemeManager.SetPendingScheme(SchemeManager.SchemeType.ExpertCoinRevive);
	      	AnalyticsService.Report("Expert_Revival_Took_By_Coin");
	      	Play(true); 
	      }, ExpertReviveModalCancelAction);
	}

	public void OnExpertVideoReviveScheme()
	{
		ModalManager.DisplayExpertVideoReviveModal(delegate() 
	      { 
	      	SchemeManager.SetPendingScheme(SchemeManager.SchemeType.ExpertVideoRevive);
	      	AnalyticsService.Report("Expert_Revival_Took_By_Video");
		    Play(true);
		}, ExpertReviveModalCancelAction);
	}

	public void OnPendingPeriodicCoinScheme(int tookAmount)
	{
		// Takes the coin cost of a pending periodic revive from the balance, which fires a
		// balance-change event.
		StoreManager.DeductBalance(tookAmount);
	}

	public void OnPendingVideoReviveScheme()
    {
    	AdManager.ShowRewardVideo();
    }

    public void OnPeriodicCoinReviveScheme()
    {
    	periodicRevivalButton.SetActive(true, PeriodicRevivalButton.Type.Coin);
    }

    public void OnPeriodicVideoReviveScheme()
    {
    	periodicRevivalButton.SetActive(true, PeriodicRevivalButton.Type.Video);
    }

    public void OnRateAppScheme()
    {
    	ModalManager.DisplayRateAppModal();
    }
    
    /// <summary>
    /// Blocks clicks while the interstitial appears and reopens them after one second. The reopen
    /// uses Invoke by method name, so renaming ActiveUi breaks it.
    /// </summary>
    public void OnInterstitialScheme()
    {
		UiManager.eligibleForClick = false;
		AdManager.ShowInterstitial ();
		Invoke("ActiveUi", 1f);
    }
	
	void ActiveUi()
	{
		UiManager.eligibleForClick = true;
	}

    public void OnWowScheme()
    {
    	ModalManager.DisplayWowModal();
    }

	/// <summary>
	/// Null entries in the array are skipped.
	/// </summary>
	public static void SetActiveObjects(GameObject[] objects, bool value)
	{
		int total = objects.Length;

		for(int i = 0; i < total; i++)
		{
			if(objects[i]!=null)
			{
				objects[i].SetActive (value);
			}
		}		
	}

	public void SomethingWrongModal()
	{
		ModalManager.DisplayLoader (true);
	}

	/// <summary>
	/// Does nothing when no reward video is available.
	/// </summary>
	public void ShowRewardVideo()
	{
		if(!AdManager.IsAvailableRewardVideo())
		{
			return;
		}

		AdManager.ShowRewardVideo();
	}
	
	/// <summary>
	/// Does nothing when no interstitial is available.
	/// </summary>
	public void ShowInterstitial()
	{
		if(!AdManager.IsAvailableInterstitial())
		{
			return;
		}

		AdManager.ShowInterstitial();
	}
	#endregion
}
