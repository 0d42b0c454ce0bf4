/*
 * Runs the settings panel: the sound toggle, leaderboard, achievements, rating and sharing. Each
 * handler checks UiManager.eligibleForClick, returns if it is false, clears it, and sets it again
 * once its action is done. Share works differently: it sets a flag and closes the panel, and
 * OnCloseFinish starts the screen share only after closing has finished.
 */
using UnityEngine;
using MelvoVel.Foundation;
using UnityEngine.UI;

using com.thecyravan;

public class SettingsPanel : Panel
{
	#region VARIABLE DECLARATION
	public Image soundButton;
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;
	
	public AudioSource bgSound;
	
	public Text statsText;
	public Text tutorialText;
	public Text languageText;
	bool running;

	bool shareButtonWasClicked;
	#endregion

	#region PUBLIC METHODS
	public override void Open()
	{
		UpdateUIText();
		SetSoundButtonSprite ();
		
		base.Open ();

		// The flag is reset on each open, so a share only happens when Share is clicked during
		// this opening.
		shareButtonWasClicked = false;
	}
	
	public override void Close()
	{
		base.Close ();
		UiManager.GetView<MenuUi> ().Refresh ();
	}

	public override void OnCloseFinish ()
	{
		base.OnCloseFinish ();

		// Only Share sets this flag. The check therefore separates a share-triggered close from an
		// ordinary one.
		if (shareButtonWasClicked) 
		{
			shareButtonWasClicked = false;
			
			// Clicks are enabled again only from the share completion callback. They stay disabled
			// while the share runs.
			ShareManager.ShareScreen(UiManager.GetView<MenuUi>().GetMono(), () => {UiManager.eligibleForClick = true;});
		}
	}

	public void UpdateUIText()
	{
		LocaleManager.Translate (statsText, "stats");
		LocaleManager.Translate (tutorialText, "tutorial");
		LocaleManager.Translate (languageText, "language");
	}

	public void ToggleSound()
	{
		if(!UiManager.eligibleForClick)
		{
			return;
		}
		
		UiManager.eligibleForClick = false;

		SoundManager.Toggle();

		SetSoundButtonSprite();
		
		SoundManager.Play(SoundName.Button);

		// Clicks are enabled again right away, because the toggle itself runs without any
		// callback.
		UiManager.eligibleForClick = true;

		// Background music follows the mode that was just toggled.
		if(SoundManager.CheckMode (SoundMode.Sound))
		{
			bgSound.Play();
		}
		else
		{
			bgSound.Stop ();
		}

		Player.GetCurrentPlayer().ChangeSound();
	}

	void SetSoundButtonSprite()
	{
		soundButton.sprite = SoundManager.soundMode == SoundMode.Sound ? soundOnSprite : soundOffSprite;
	}

	public void ShowLeaderboardUi()
	{
		if(!UiManager.eligibleForClick)
		{
			return;
		}
		
		UiManager.eligibleForClick = false;

		SoundManager.Play(SoundName.Button, () =>
		{
			GameCenterManager.ShowLeaderboardUi(success => {
				if(!success)
				{
					ModalManager.DisplayNetworkProblemModal();
				}
			});

			// Clicks are enabled again right after the UI is requested, not inside the success
			// callback.
			UiManager.eligibleForClick = true;
		});
	}

	public void ShowAchievementUi()
	{
		if(!UiManager.eligibleForClick)
		{
			return;
		}
		
		UiManager.eligibleForClick = false;

		SoundManager.Play(SoundName.Button, () =>
		{
			GameCenterManager.ShowAchievementsUi(success => {
				if(!success)
				{
					ModalManager.DisplayNetworkProblemModal();
				}
			});

			UiManager.eligibleForClick = true;
		});
	}
	
	public void Rate()
	{
		if(!UiManager.eligibleForClick)
		{
			return;
		}

		UiManager.eligibleForClick = false;
		
		SoundManager.Play(SoundName.Button, () =>
		{
			AnalyticsService.Report("Rated");
			
			Application.OpenURL(LinkManager.GetLink(LinkName.RateAppShort));
			
			UiManager.eligibleForClick = true;
		});
	}

	public void Share()
	{
		if(!UiManager.eligibleForClick)
		{
			return;
		}

		UiManager.eligibleForClick = false;
		
		// eligibleForClick stays false while the panel closes, and the share callback in
		// OnCloseFinish enables it again.
		shareButtonWasClicked = true;
		
		SoundManager.Play(SoundName.Button);

		Close ();
	}
	#endregion
}
