/*
 * Runs the gift buttons on the menu. ShowFreeGiftButton slides both button holders into view,
 * resets every click flag for the current showing and offers at most one coin gift, checking the
 * one-time gift first, then the periodic gift, then the rewarded video. ShowRandomCharacterButton
 * separately offers a random character when the balance is high enough, and the Give methods
 * credit coins or buy that character when a button is tapped. The coin handlers share the static
 * UiManager.eligibleForClick lock: each clears it on entry and sets it again once its sound or ad
 * callback finishes. The click flags are reset only in ShowFreeGiftButton, so it must run before
 * each new showing for the gifts to be claimable again.
 */
using System;
using MelvoVel.Foundation;
using MelvoVel.Store;
using UnityEngine;
using UnityEngine.UI;

public class GiftOffer : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key that holds 1 once the one-time gift has been offered; a missing key reads as
	/// 0.
	/// </summary>
	private const string ONE_TIME_FREE_GIFT_KEY = "once_free_gift";
	/// <summary>
	/// PlayerPrefs key that holds the moment the periodic gift cooldown started.
	/// </summary>
	private const string PERIODIC_FREE_GIFT_KEY = "periodic_free_gift";
	
	[SerializeField][Header("RectTransform")]
	private RectTransform leftGiftButtonRect;
	[SerializeField]
	private RectTransform rightGiftButtonRect;
	
	public Image periodicGiftButton;
	public Sprite periodicGiftCoinSprite;
	
	public Image oneTimeGiftButton;
	public Sprite oneTimeGiftCoinSprite;
	
	public Image videoGiftButton;
	public Sprite videoGiftButtonSprite;
	public Sprite videoGiftCoinSprite;
	
	public ParticleSystem freeGiftParticle;
	public ParticleSystem randomCharParticle;
	
	public Sprite freeGiftBoxSprite;
	public Sprite giftOpenSprite;
	public Sprite randCharGiftBoxSprite;
	
	public Image randomCharButton;
	public Image randomCharImage;
	
	private bool isAvailablePeriodicFreeGift;
	private bool isAvailableOneTimeFreeGift;
	private bool isAvailableVideoCoinGift;
	
	/// <summary>
	/// Each flag lets its gift be claimed once per showing; all are reset in ShowFreeGiftButton.
	/// </summary>
	private bool videoGiftButtonWasClicked;
	private bool randomGiftButtonWasClicked;
	
	private bool oneTimeGiftButtonWasClicked;
	private bool periodicGiftButtonWasClicked;
	
	public GiftConfig config;
	
	/// <summary>
	/// Character picked by ShowRandomCharacterButton and bought by GiveRandomCharacter; null when
	/// nothing was picked.
	/// </summary>
	private Character randomItem;
	
	#region Animation
	
	/// <summary>
	/// Anchored positions of the two holders; each shown position is 280 units nearer the centre
	/// than its hidden one.
	/// </summary>
	private Vector2 leftHiddenPos = new Vector2(-500, -200);
	private Vector2 leftShownPos = new Vector2(-220, -200);
	private Vector2 rightHiddenPos = new Vector2(500, -200);
	private Vector2 rightShownPos = new Vector2(220, -200);
	
	#endregion
	
	public void ShowFreeGiftButton()
	{
		leftGiftButtonRect.anchoredPosition = leftShownPos;
		rightGiftButtonRect.anchoredPosition = rightShownPos;
		
		gameObject.SetActive(true);
		
		videoGiftButtonWasClicked = false;
		randomGiftButtonWasClicked = false;
		oneTimeGiftButtonWasClicked = false;
		periodicGiftButtonWasClicked = false;
		
		isAvailableOneTimeFreeGift = false;
		isAvailablePeriodicFreeGift = false;
		isAvailableVideoCoinGift = false;
		
		freeGiftParticle.gameObject.SetActive(false);
		periodicGiftButton.gameObject.SetActive(false);
		oneTimeGiftButton.gameObject.SetActive(false);
		videoGiftButton.gameObject.SetActive(false);
		
		// The gift needs strictly more plays than the threshold and a key that was never set; for
		// example, a threshold of 5 needs 6 plays.
		isAvailableOneTimeFreeGift = StatManager.GetTotalPlayed() > config.oneTimeFreeGiftThreshold && PlayerPrefs.GetInt(ONE_TIME_FREE_GIFT_KEY) == 0;
		
		if (isAvailableOneTimeFreeGift)
		{
			isAvailableOneTimeFreeGift = false;
			oneTimeGiftButton.sprite = freeGiftBoxSprite;
			oneTimeGiftButton.gameObject.SetActive(true);
			// The key is written as soon as the button appears, so the gift is not offered again
			// even if it is never tapped.
			PlayerPrefs.SetInt(ONE_TIME_FREE_GIFT_KEY, 1);
		}
		else
		{
			DateTime time;
			
			// The first time this branch runs, the cooldown starts now, so with a positive
			// threshold the gift first appears that many hours later.
			if (!PlayerPrefs.HasKey(PERIODIC_FREE_GIFT_KEY))
			{
				time = DateTime.Now;
				PrefsManager.SetDateTime(PERIODIC_FREE_GIFT_KEY, time);
			}
			else
			{
				time = PrefsManager.GetDateTime(PERIODIC_FREE_GIFT_KEY);
			}

			// Hours since the stored time; with a threshold of 24, a stamp 30 hours old gives 30
			// >= 24 and the gift shows.
			double totalHours = (DateTime.Now - time).TotalHours;			
			isAvailablePeriodicFreeGift = totalHours >= config.periodicFreeGiftThreshold;
			
			if (isAvailablePeriodicFreeGift)
			{
				isAvailableOneTimeFreeGift = false;
				periodicGiftButton.sprite = freeGiftBoxSprite;
				periodicGiftButton.gameObject.SetActive(true);
				// Restarts the cooldown from now as soon as the button is shown, storing the
				// moment as a tick-count string.
				PlayerPrefs.SetString(PERIODIC_FREE_GIFT_KEY, DateTime.Now.Ticks.ToString());
			}
			else
			{
				// Fallback offer, made only when the ad-removal product is not owned and a
				// rewarded video is ready.
				isAvailableVideoCoinGift = !StoreManager.HasBought("com.thecyravan.boowee.removead") && MelvoVel.Ads.AdManager.IsAvailableRewardVideo();
				
				if (isAvailableVideoCoinGift)
				{
					isAvailableVideoCoinGift = false;
					videoGiftButton.sprite = videoGiftButtonSprite;
					videoGiftButton.gameObject.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Slides both holders out as value goes from 0 to 1; at 0.5 the right holder sits at (360,
	/// -200) and the left at (-360, -200). Only an exact 1 deactivates the object, so the last step
	/// of the caller must pass 1f.
	/// </summary>
	public void HideButtons(float value)
	{
		rightGiftButtonRect.anchoredPosition = Vector2.Lerp(rightShownPos, rightHiddenPos, value);
		leftGiftButtonRect.anchoredPosition = Vector2.Lerp(leftShownPos, leftHiddenPos, value);
		
		if (value == 1f)
		{
			gameObject.SetActive(false);
		}
	}
	
	public void ShowRandomCharacterButton()
	{
		// Once a character has been taken in this showing, the button and the revealed image are
		// left as they are.
		if (!randomGiftButtonWasClicked)
		{
			randomCharButton.gameObject.SetActive(false);
			randomCharImage.gameObject.SetActive(false);
			
			randomItem = null;
			
			int balance = StoreManager.GetBalance();
			randomItem = StoreManager.GetRandomItem(StoreName.Character) as Character;
			
			// The button appears only when the balance is at or above the threshold and an item
			// was picked.
			if (balance >= config.randomCharacterPurchaseThreshold && randomItem != null)
			{
				randomCharButton.sprite = randCharGiftBoxSprite;
				randomCharButton.gameObject.SetActive(true);
			}
		}
	}
	
	public void GiveRandomCharacter()
	{
		if (!randomGiftButtonWasClicked && randomItem != null)
		{
			// Set before the purchase so that a second tap cannot start another one; it stays set
			// even if the purchase fails.
			randomGiftButtonWasClicked = true;
			StoreManager.BuyItem(randomItem.id, delegate(bool success)
			{
				if (success)
				{
					randomCharButton.sprite = giftOpenSprite;
					randomCharImage.sprite = randomItem.sprite;
					randomCharImage.gameObject.SetActive(true);
					randomCharParticle.Play();
					SoundManager.Play(SoundName.Celebration);
					// The new character becomes the last used one, and the player is rebuilt with
					// it at once.
					StoreManager.SetLastUseItemId(StoreName.Character, randomItem.id);
					Player.ReloadCurrentPlayerData(randomItem);
				}
			});
		}
	}

	public void GiveOneTimeGift()
	{
		if (UiManager.eligibleForClick && !oneTimeGiftButtonWasClicked)
		{
			UiManager.eligibleForClick = false;
			oneTimeGiftButtonWasClicked = true;
			
			// Coins are credited only after the button sound finishes, in its callback, which also
			// releases the click lock.
			SoundManager.Play(SoundName.Button, delegate()
			{
				UiManager.eligibleForClick = true;
				StoreManager.AddBalance(config.oneTimeFreeGiftAmount);
				oneTimeGiftButton.sprite = oneTimeGiftCoinSprite;
				freeGiftParticle.gameObject.SetActive(true);
				// Calling Stop before Play restarts the burst from the beginning even while it is
				// still playing.
				freeGiftParticle.Stop();
				freeGiftParticle.Play();
				SoundManager.Play(SoundName.Celebration);
			});
		}
		
	}
	
	public void GiveVideoCoinGift()
	{
		if (UiManager.eligibleForClick && !videoGiftButtonWasClicked)
		{
			UiManager.eligibleForClick = false;
			videoGiftButtonWasClicked = true;
			
			SoundManager.Play(SoundName.Button, delegate()
			{
				// The button is hidden while the ad plays and shown again with the coin sprite
				// afterwards, whether or not the video paid out; only a rewarded result credits
				// videoGiftAmount.
				this.videoGiftButton.gameObject.SetActive(false);
				
				UiManager.eligibleForClick = true;
				
				MelvoVel.Ads.AdManager.ShowRewardVideo(delegate(bool rewarded)
				{
					if (rewarded)
						StoreManager.AddBalance(config.videoGiftAmount);
					this.videoGiftButton.gameObject.SetActive(true);
					this.videoGiftButton.sprite = videoGiftCoinSprite;
					this.freeGiftParticle.gameObject.SetActive(true);
					this.freeGiftParticle.Stop();
					this.freeGiftParticle.Play();
					SoundManager.Play(SoundName.Celebration);
				});
			});
		}
	}
	
	public void GivePeriodicCoinGift()
	{
		if (UiManager.eligibleForClick && !periodicGiftButtonWasClicked)
		{
			UiManager.eligibleForClick = false;
			periodicGiftButtonWasClicked = true;
			
			// Unlike the other gifts, this one does not wait for the sound: the coins are credited
			// at once and the lock is released in the same call.
			SoundManager.Play(SoundName.Button, null);
			periodicGiftButton.sprite = periodicGiftCoinSprite;
			freeGiftParticle.gameObject.SetActive(true);
			freeGiftParticle.Stop();
			freeGiftParticle.Play();
			StoreManager.AddBalance(config.periodicFreeGiftAmount);
			UiManager.eligibleForClick = true;
		}
	}
	
	public void OnCloseAd()
    {
        // Hides the video gift button when no rewarded video is ready at the moment of the call.
        if (!MelvoVel.Ads.AdManager.IsAvailableRewardVideo())
        {        	
            this.videoGiftButton.gameObject.SetActive(false);
        }
    }
}
