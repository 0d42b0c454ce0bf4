/*
 * Character shop panel. Open locks or unlocks each grid slot according to purchase state, selects
 * the last used character and hands the slots to snapZoom. Taps on slots arrive through the static
 * OnClickInventoryUiItem, which acts on the panel held in self and leads to a purchase, a
 * selection, or, when coins are short, a shake of the balance and an optional rewarded-video
 * button. A rewarded video stores the tapped slot in buyUiItem and adds 25 coins, and the
 * balance-change handler then buys that slot. Open registers the panel as the StoreManager event
 * listener.
 */
using System;
using System.Collections;
using MelvoVel.Foundation;
using MelvoVel.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PurchasePanel : Panel, IStoreBalanceChangeHandler, IStoreBalanceInsufficientHandler, IStoreItemPurchaseHandler, IStoreTransactionRestoreHandler
{
	public SnapZoom snapZoom;
	public StoreName storeName;
	
	public Sprite selectSprite;
	public Sprite deselectSprite;
	public Sprite lockSprite;
	
	public Color lockColor;
	
	public Sprite unlockSprite;
	
	public Text balanceText;
	public Text title;
	
	public RectTransform balanceRect;
	public RectTransform videoPurchaseRect;
	
	public GameObject adRemoveButton;
	public GameObject restoreButton;
	
	public Transform holder;
	
	private InventoryUiItem lastSelectUiItem;
	private InventoryUiItem lastClickedUiItem;
	/// <summary>
	/// Slot paid for by a rewarded video, waiting to be bought when the balance changes.
	/// </summary>
	private InventoryUiItem buyUiItem;
	
	/// <summary>
	/// Panel used by the static click handler; it is set on the first Open and kept afterwards.
	/// </summary>
	private static PurchasePanel self;
	/// <summary>
	/// The slots and store items are cached in static fields on the first Open and reused while
	/// they are non-empty.
	/// </summary>
	private static InventoryUiItem[] items;
	private static System.Collections.Generic.List<IStoreItem> storeItems;
	
	private string lastUseItemId;
	
	private bool wasLastUseItemLoaded;
	private bool isBalanceTextAnimating;
	private bool isVideoPurchaseButtonAnimating;
	private bool hasBought;
	
	/// <summary>
	/// Set by Play so that gameplay starts only after the closing animation has finished.
	/// </summary>
	private bool playButtonWasClicked;
	
	#region Animation
	
	/// <summary>
	/// Shake positions: the balance swings between x 140 and x 160 around its resting x of 150.
	/// </summary>
	private Vector2 balanceInitPos = new Vector2(150, 450);
	private Vector2 balanceStartPos = new Vector2(140, 450);
	private Vector2 balanceEndPos = new Vector2(160, 450);
	
	private Vector2 videoButtonStartScale = new Vector2(0.8f, 0.8f);
	private Vector2 videoButtonEndScale = VECTOR.V2_1;
	
	private Vector3 itemSelectScale = new Vector3(1.2f, 1.2f, 1f);
	
	#endregion
	
	#region Colors
	
	private Color unlockColor = Color.white;
	
	#endregion
	
	#region  Positions
	
	private Vector2 lockItemNamePos = new Vector2(6f, -70f);
	private Vector2 unlockItemNamePos = new Vector2(6f, -65f);
	
	#endregion
	
	public override void Open()
	{
		if (self == null)
			self = this;
		
		playButtonWasClicked = false;
			
		StoreManager.SetEventListener(this);
		
		adRemoveButton.SetActive(!StoreManager.HasBought("com.thecyravan.boowee.removead"));
		balanceText.text = StoreManager.GetBalance().ToString();
		
		title.text = LocaleManager.Translate("purchase");
		
		HideVideoPurchaseButton();
		
		if (items == null || items.Length <= 0)
		{
			items = holder.GetComponentsInChildren<InventoryUiItem>();
		}
		
		if (storeItems == null || storeItems.Count <= 0)
		{
			storeItems = StoreManager.GetStore(StoreName.Character).GetItems();
		}

		lastUseItemId = StoreManager.GetLastUseItemId(StoreName.Character);
		
		int itemCount = items.Length;
		int selectedItemIndex = 0;
		
		// Each slot is locked or unlocked according to purchase state. The owned slot that matches
		// the last used id is selected; if none matches, selectedItemIndex stays 0.
		for (int j = 0; j < itemCount; j++)
		{
			hasBought = StoreManager.HasBought(items[j].id);
			
			if (!hasBought)
			{
		    	Lock(items[j]);
			}
			else if (hasBought)
			{
				Unlock(items[j]);
			}

			if (hasBought && items[j].id.Equals(lastUseItemId))
			{
				Select(items[j], hasBought);
				selectedItemIndex = j;
			}
			
			items[j].index = j;
		}
		
		// The slots are set up before base.Open, and snapZoom starts at the selected slot.
		base.Open();
		snapZoom.Init(items, selectedItemIndex);
	}
	
	public override void Close()
	{
		base.Close();
		
		// Applies whichever character is now last used, so a selection made in the panel takes
		// effect when it closes.
		Character character = StoreManager.GetLastUseItem(StoreName.Character) as Character;
		Player.ReloadCurrentPlayerData(character);
		
		UiManager.GetView<MenuUi>().Refresh();
	}
	
	public override void OnCloseFinish()
	{
		base.OnCloseFinish();
		
		if (playButtonWasClicked)
		{
			UiManager.GetView<MenuUi>().Play(false);
			playButtonWasClicked = false;
		}
	}
 	
 	public void Play()
 	{
 		playButtonWasClicked = true;
		Close();
	}
	
	public void OnStoreBalanceChanged(int currentBalance, int balanceAdded)
	{
		BuyUiItemByVideo();
		// The pending video purchase is tried first. The text then counts up from the old balance;
		// for example, with 125 coins after adding 25, it animates from 100 to 125 over 0.2
		// seconds.
		Helper.Animate(balanceText, this, 0.2f, currentBalance - balanceAdded, currentBalance);
	}

	public void OnStoreBalanceInsufficient(int balance)
	{
		// Calls are ignored while a shake is running; the shake's callback releases the click
		// lock.
		if (!isBalanceTextAnimating)
		{
			isBalanceTextAnimating = true;
			
			SoundManager.Play(SoundName.NotEnoughCurrency);
			
			Helper.Shake(balanceRect, this, balanceInitPos, balanceStartPos, balanceEndPos, 0.08f, 3, delegate()
			{
             	isBalanceTextAnimating = false;
             	UiManager.eligibleForClick = true;
			});
		}
	}
	
	public void OnStoreTransactionRestored(bool success)
	{
		if (success)
		{
			// A restore that returns ad removal turns ads off at once and hides the ad-removal
			// button. The result modal is shown whether or not the restore succeeded.
			if (StoreManager.HasBought("com.thecyravan.boowee.removead"))
			{
				MelvoVel.Ads.AdManager.HideBanner();
				MelvoVel.Ads.AdManager.RemoveAd(true);
				this.adRemoveButton.SetActive(false);
			}
			
			balanceText.text = StoreManager.GetBalance().ToString();
		}
		
		ModalManager.DisplayRestorePurchaseModal(success);
	}
	
	public void OnBackButtonPressed()
    {
        if (ModalManager.isOpenModal)
        {
            ModalManager.CloseModal();
        }
    }
	
	public void OnStoreItemPurchased(bool success, string id)
	{
		ModalManager.DisplayPurchaseModal(success);
	}

	#region Button events

	public static void OnClickInventoryUiItem(InventoryUiItem uiItem)
	{
		int balance = StoreManager.GetBalance();
		bool hasBought = StoreManager.HasBought(uiItem.id);

		// A locked slot with fewer than 25 coins, the amount a rewarded video credits. For
		// example, with 20 coins, the first tap on a slot shows the video button, and a second tap
		// on the same slot only releases the lock.
		if (!hasBought && balance < 25)
		{
			self.OnStoreBalanceInsufficient(balance);
			
			bool hasBoughtAdRemovePackage = StoreManager.HasBought("com.thecyravan.boowee.removead");
			bool isLastClickedItem = uiItem.Equals(self.lastClickedUiItem);
			
			if (!hasBoughtAdRemovePackage) 
			{
				bool isRewardVideoAvailable = MelvoVel.Ads.AdManager.IsAvailableRewardVideo();
				
				// The pulse coroutine releases the lock when it ends; the other branches release
				// it here.
				if (isRewardVideoAvailable && !self.isVideoPurchaseButtonAnimating && !isLastClickedItem)
				{
					self.isVideoPurchaseButtonAnimating = true;
					self.ShowVideoPurchaseButton(uiItem);
				}
				else
				{
					UiManager.eligibleForClick = true;
				}
			}
			else
			{
				UiManager.eligibleForClick = true;
			}
		}
		else if (!hasBought)
		{
			SoundManager.Play(SoundName.Button);
			
			// The lock is released in the callback whether or not the purchase succeeded.
			StoreManager.BuyItem(uiItem.id, delegate (bool success)
			{
				if (success)
				{
					self.Unlock(uiItem);
					self.Select(uiItem, true);
					AnalyticsService.ReportCharacterPurchase(uiItem.id);
				}
				
				UiManager.eligibleForClick = true;
			});
		}
		else
		{
			SoundManager.Play(SoundName.Button);
			
			UiManager.eligibleForClick = true;
			
			self.Select(uiItem, true);
		}

		// Recorded on every path, so the next tap is compared with this slot and a later rewarded
		// video buys it.
		self.lastClickedUiItem = uiItem;
	}

	#endregion

	#region  Ui Helpers

	void OnInitInventoryItem(InventoryUiItem uiItem)
	{
		LoadLastUseItem();

		bool hasBought = StoreManager.HasBought(uiItem.id);

		if (hasBought)
		{
			Unlock(uiItem);
		}
		else
		{
			Lock(uiItem);
		}

		if (lastUseItemId.Equals(uiItem.id))
		{
			Select(uiItem, hasBought);
		}
	}

	void LoadLastUseItem()
	{
		if (!wasLastUseItemLoaded)
		{
			wasLastUseItemLoaded = true;
			lastUseItemId = StoreManager.GetLastUseItemId(storeName);
		}
	}

	/// <summary>
	/// Only one slot is selected at a time: the previous slot loses its sprite, animation and 1.2
	/// scale before the new one gets them. The choice is saved as the last used id at once, and any
	/// video button is hidden.
	/// </summary>
	public void Select(InventoryUiItem uiItem, bool isBought)
	{
		if (lastSelectUiItem != null)
		{
			lastSelectUiItem.DeSelect(deselectSprite);
			lastSelectUiItem.parent.localScale = Vector3.one;
		}

		uiItem.Select(selectSprite);
		lastSelectUiItem = uiItem;
		lastUseItemId = uiItem.id;
		StoreManager.SetLastUseItemId(storeName, lastUseItemId);
		HideVideoPurchaseButton();
		uiItem.parent.localScale = itemSelectScale;
	}

	void DeSelect(InventoryUiItem uiItem)
	{
		uiItem.DeSelect(deselectSprite);
		uiItem.parent.localScale = Vector3.one;
	}

	/// <summary>
	/// Locked slots are tinted with lockColor and their name moves to y -70; unlocked slots use
	/// white and y -65.
	/// </summary>
	void Lock(InventoryUiItem uiItem)
	{
		uiItem.Lock(lockSprite);
		uiItem.itemImage.color = lockColor;
		uiItem.nameText.rectTransform.anchoredPosition = lockItemNamePos;
	}

	void Unlock(InventoryUiItem uiItem)
	{
		uiItem.Unlock(unlockSprite); 
		uiItem.itemImage.color = unlockColor;
		uiItem.nameText.rectTransform.anchoredPosition = unlockItemNamePos;
	}

	public void ShowVideoPurchaseButton(InventoryUiItem uiItem)
	{
		videoPurchaseRect.gameObject.SetActive(true);
		// The button is reparented under the slot's first child and placed 65 units above its
		// anchor.
		videoPurchaseRect.transform.SetParent(uiItem.transform.GetChild(0).transform);
		videoPurchaseRect.anchoredPosition = new Vector2(0, 65);
		StartCoroutine(VideoButtonAnimation());
	}

	public void HideVideoPurchaseButton()
	{
		if (videoPurchaseRect.gameObject.activeSelf)
		{
			videoPurchaseRect.gameObject.SetActive(false);
		}
	}
	#endregion

	#region Click Events

	public void OnClickAdRemoveButton()
	{
		if (UiManager.eligibleForClick)
		{
		    ModalManager.DisplayLoader(true);
			UiManager.eligibleForClick = false;
			
			StoreManager.BuyItem("com.thecyravan.boowee.removead", delegate (bool success)
			{
				UiManager.eligibleForClick = true;
				
				if (success)
				{
					this.adRemoveButton.SetActive(false);
					MelvoVel.Ads.AdManager.RemoveAd(true);
					MelvoVel.Ads.AdManager.HideBanner();
				}
			});
		}
	}
	
	public void OnClickRestoreButton()
	{
		if (UiManager.eligibleForClick)
		{
			UiManager.eligibleForClick = false;
			ModalManager.DisplayLoader(true);
			// The result arrives later through OnStoreTransactionRestored, while the lock is
			// released here at once.
			StoreManager.RestoreTransactions();
			
			UiManager.eligibleForClick = true;
		}
	}
	
	public void OnClickVideoPurchaseButton()
	{
		if (UiManager.eligibleForClick)
		{
			UiManager.eligibleForClick = false;

			MelvoVel.Ads.AdManager.ShowRewardVideo(delegate (bool rewarded)
			{
				// On a reward, the lock stays taken until the purchase callback in
				// BuyUiItemByVideo releases it; without a reward it is released here.
				if (rewarded)
				{
					// buyUiItem is set before the coins are credited so that BuyUiItemByVideo, run
					// from OnStoreBalanceChanged, finds the slot tapped last.
					buyUiItem = lastClickedUiItem;
					StoreManager.AddBalance(25);
				}
				else
				{
					UiManager.eligibleForClick = true;
				}
			});
		}
	}

	private void BuyUiItemByVideo()
	{
		if (buyUiItem != null)
		{
			StoreManager.BuyItem(buyUiItem.id, delegate (bool success)
			{
				UiManager.eligibleForClick = true;

				if (success)
				{
					Unlock(buyUiItem);
					Select(buyUiItem, true);
				}
				
				// Cleared after the attempt so that later balance changes do not buy again.
				buyUiItem = null;
			});
		}
	}

	#endregion
	
	#region Animation

	/// <summary>
	/// Pulses the video button. Each half lasts about 0.08 s, because i grows by deltaTime / 0.08
	/// per frame, which is about 0.21 at 60 fps, or roughly five frames each way. The coroutine
	/// ends at scale 0.8, clears the animating flag and releases the click lock that
	/// OnClickInventoryUiItem left taken.
	/// </summary>
	private IEnumerator VideoButtonAnimation()
	{
		float time = 0.08f;
		
		for (var i = 0f; i <= 1f; i += Time.deltaTime / time)
		{
			videoPurchaseRect.localScale = Vector2.Lerp(videoButtonStartScale, videoButtonEndScale, i);
			yield return null;
		}
		
		for (var i = 0f; i <= 1f; i += Time.deltaTime / time)
		{
			videoPurchaseRect.localScale = Vector2.Lerp(videoButtonEndScale, videoButtonStartScale, i);
			yield return null;
		}
		
		videoPurchaseRect.localScale = videoButtonStartScale;
		
		isVideoPurchaseButtonAnimating = false;
		UiManager.eligibleForClick = true;
	}
	
	#endregion
}
