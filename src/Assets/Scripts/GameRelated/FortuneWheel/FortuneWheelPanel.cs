/*
 * Runs a fortune wheel panel where each spin costs 100 balance. SpinStart deducts the cost and
 * starts the Spining coroutine, which slows the wheel frame by frame; halfway through, it asks the
 * shared Niddle to return so the needle starts reacting to slice triggers. When the wheel stops,
 * the slice the needle last touched (Niddle.winGameObject) blinks, and its name picks the win
 * popup child and is parsed as the prize. With too little balance, the panel shakes the balance
 * text and swaps the spin button for a message. A rewarded video adds 25.
 */
using System.Collections;
using MelvoVel.Foundation;
using UnityEngine;
using UnityEngine.UI;

public class FortuneWheelPanel : Panel, MelvoVel.Ads.IAdCloseHandler, MelvoVel.Store.IStoreBalanceChangeHandler
{
    public Text balanceText;
    public Text title;
    public RectTransform balanceRect;
    public Color blinkColor;
    public GameObject wheel;
    public GameObject youWinComponent;
    public Text spinText;
    public Text youWon;
    public Text noSufficientText;
    public GameObject videoButton; // video watch button
    public RectTransform spinButtonRect;
    public RectTransform notSufficientRect;
    public AudioSource spinRunning;
    public AudioSource spinStop;
    public AudioSource youWin;
    public Transform niddle;
    private Vector3 axisOfRotation = new Vector3(0f, 0f, -1f);
    /// <summary>
    /// Set while the not-enough message is shown or sliding, so repeated taps don't restart it;
    /// HideNotEnoughMsg clears it at the end.
    /// </summary>
    private bool isBusy;
    /// <summary>
    /// Shared 0.2 s delay for each half of a blink, so the three blinks take 1.2 s in all.
    /// </summary>
    WaitForSeconds wait = new WaitForSeconds(0.2f);
    /// <summary>
    /// Rest position of the balance text, passed to Helper.Shake with the two extremes at x 235 and
    /// 215.
    /// </summary>
    private Vector2 balanceAnimInitialPos = new Vector2(225f, -30f);
    private Vector2 balanceAnimStartPos = new Vector2(235f, -30f); // Start position for Balance text shake animation
    private Vector2 balanceAnimEndPos = new Vector2(215f, -30f); // End position
    public Transform centerOfRotation;
    private bool isBringNeedleBackCalled;
    /// <summary>
    /// True from SpinStart until the blink sequence ends, which blocks a second spin in between.
    /// </summary>
    private	bool isFortuneWheelSpinning;
    private bool isBalanceTextAnimating;
    /// <summary>
    /// Name of the last won slice, kept so EndYouWin can hide the matching popup child; it is null
    /// until the first win.
    /// </summary>
    private string nameOfWonValue;

    /// <summary>
    /// Animates the balance text from the old value to the new one, e.g. balance 125 after adding
    /// 25 animates 100 to 125, then re-checks the video button half a second later.
    /// </summary>
    public void OnStoreBalanceChanged(int balance, int amountAdded) {
        int prevBalance = balance - amountAdded;
        Helper.Animate(balanceText, this, 0.3f, prevBalance, balance);
        Invoke("CheckVideo", 0.5f);
    }

	public override void Open () {
        int balance = MelvoVel.Store.StoreManager.GetBalance();
        // The video offer shows only without the remove-ads purchase, with a rewarded video ready,
        // and when the balance is under the 100 spin cost.
        videoButton.SetActive(!MelvoVel.Store.StoreManager.HasBought("com.thecyravan.boowee.removead")
            && MelvoVel.Ads.AdManager.IsAvailableRewardVideo() && balance < 100);

        title.text = LocaleManager.Translate("fortune_wheel");
        spinText.text = LocaleManager.Translate("spin");
        youWon.text = LocaleManager.Translate("you_won");
        noSufficientText.text = LocaleManager.Translate("no_sufficient_vc");
        // The spin button starts centred and the message starts off screen.
        spinButtonRect.anchoredPosition = new Vector2(0f, 30f);
        notSufficientRect.anchoredPosition = new Vector2(-1200f, 30f);
        wheel.SetActive(true);
        youWinComponent.SetActive(false);
        balanceText.text = balance.ToString();

        // Centralize initializations --> just for complete safety
        isBusy = false;
        isBringNeedleBackCalled = false;
        isFortuneWheelSpinning = false;
        isBalanceTextAnimating = false;

		base.Open();

        // Registering makes the store and ad managers call OnStoreBalanceChanged and OnAdClosed on
        // this panel.
        MelvoVel.Store.StoreManager.SetEventListener(this);
        MelvoVel.Ads.AdManager.SetEventListener(this);
	}

    public void OnAdClosed() {

    }

	public override void Close () {
		base.Close();
        // Asks the menu view to refresh once this panel closes.
        MelvoVel.Foundation.UiManager.GetView<MenuUi>().Refresh();
	}
	
	public override void OnCloseFinish () {
		base.OnCloseFinish();
        // Resets the needle, which TakeNeedleForward may have left tilted, once the close
        // transition finishes.
        niddle.localRotation = Quaternion.identity;
	}

    public void OnUiViewClosing() {
        // Cancels pending Invoke calls such as CheckVideo and HideNotEnoughMsg, so they don't run
        // after the view closes.
        CancelInvoke();
    }

    public void OnClickVideoButton() {
        // The global click flag stays false until the ad callback runs, blocking other clicks
        // while the button sound and video play; the video button hides at once.
        if (MelvoVel.Foundation.UiManager.eligibleForClick) {
            MelvoVel.Foundation.UiManager.eligibleForClick = false;
            videoButton.SetActive(false);
            MelvoVel.Foundation.SoundManager.Play(SoundName.Button, delegate {
                MelvoVel.Ads.AdManager.ShowRewardVideo(delegate(bool rewarded) {
                    MelvoVel.Foundation.UiManager.eligibleForClick = true;
                    if (rewarded)
                        MelvoVel.Store.StoreManager.AddBalance(25);
                    Invoke("CheckVideo", 0.5f);
                });
            });
        }
    }

    private void CheckVideo() {
        videoButton.SetActive(!MelvoVel.Store.StoreManager.HasBought("com.thecyravan.boowee.removead") &&
                MelvoVel.Ads.AdManager.IsAvailableRewardVideo() && MelvoVel.Store.StoreManager.GetBalance() < 100);
    }

	public void SpinStart()
	{
        int balance = MelvoVel.Store.StoreManager.GetBalance();
		  if (balance >= 100) {
				// Order matters here: the old popup shrinks away and the needle tips forward
				// before the coroutine starts, and the 100 is deducted right after.
				if (!isFortuneWheelSpinning) {
					AnalyticsService.Report("Fortune_Wheel_Played");
					if (SoundManager.soundMode == SoundMode.SoundAndMusic) {
						spinRunning.Play();
					}
					isFortuneWheelSpinning = true;
					EndYouWin();
					Niddle.instance.TakeNeedleForward();
					StartCoroutine(Spining());
					MelvoVel.Store.StoreManager.DeductBalance(100);
				}
			} else {
				if (!isBusy) {
					isBusy = true;
					ShowNotEnoughMsg();
				}
			}
	}

    private void ShowNotEnoughMsg() {
        if (!isBalanceTextAnimating) {
            // Shaking the Balance text tyo indicate the User more visually that he has not sufficient Balance to play the game
            isBalanceTextAnimating = true;
            Helper.Shake(balanceRect, this, balanceAnimInitialPos, balanceAnimStartPos, balanceAnimEndPos, 0.08f, 3, 
				delegate {
					isBalanceTextAnimating = false;
			    });

            // Sound for the Balance Animation
            MelvoVel.Foundation.SoundManager.Play(SoundName.NotEnoughCurrency);
        }
        // Slides the spin button out to the left and the message to the centre over 0.15 s, then
        // schedules the reverse slide 2 s later.
        Helper.Animate(this, 0.15f, delegate (float value) {
            spinButtonRect.anchoredPosition = Vector2.Lerp(new Vector2(0f, 30f), new Vector2(-1200f, 30f), value);
            notSufficientRect.anchoredPosition = Vector2.Lerp(new Vector2(1200f, 30f), new Vector2(0f, 30f), value);
        }, delegate {
            Invoke("HideNotEnoughMsg", 2f);
        });
    }

    private void HideNotEnoughMsg() {
        Helper.Animate(this, 0.15f, delegate (float value) {
            spinButtonRect.anchoredPosition = Vector2.Lerp(new Vector2(-1200f, 30f), new Vector2(0f, 30f), value);
            notSufficientRect.anchoredPosition = Vector2.Lerp(new Vector2(0f, 30f), new Vector2(1200, 30f), value);
        }, delegate {
            // Only once the message is gone can another failed tap show it again.
            isBusy = false;
        });
    }

    IEnumerator Spining() {
        // Start speed is 40 to 50 degrees per frame. Each frame removes amount*decrease*deltaTime
        // of it, with decrease drifting from 0.95 to the 0.85 floor at 0.25 per second. The loop
        // stops at 0.1 degrees per frame.
        float amount = Random.Range(40f, 50f);
        float selectedAmount = amount;
        float decrease = 0.95f;
        while (amount > 0.1f)
        {
            amount -= amount * decrease * Time.deltaTime;
            decrease -= 0.25f * Time.deltaTime;
            decrease = Mathf.Clamp(decrease, 0.85f, 0.95f);
            // Once the speed falls below half the start, e.g. 22.5 for a start of 45, this runs
            // every frame, but only the first call brings the needle back.
            if (amount < selectedAmount / 2) {
                CheckToActivateNeedle();
            }
            wheel.transform.RotateAround(centerOfRotation.position, axisOfRotation, amount);
            yield return null;
        }
        // SpinEnd makes the needle unresponsive and starts the blink; the running sound stops
        // afterwards.
        SpinEnd();

				if(SoundManager.soundMode == SoundMode.SoundAndMusic) {
					spinRunning.Stop();
				}

    }

    private void CheckToActivateNeedle() {
        if (!isBringNeedleBackCalled) {
            isBringNeedleBackCalled = true;
            Niddle.instance.BringNeedleBack();
        }
    }

    private void SpinEnd() {
        // Stops needle wobble while the result shows, and lets the next spin bring the needle back
        // again.
        Niddle.niddleResponsive = false;
		isBringNeedleBackCalled=false;
		Blink();
    }

    private void Blink() {
			if(SoundManager.soundMode == SoundMode.SoundAndMusic) {
				spinStop.Play();
			}
			// The winning slice is the parent last recorded by the needle's trigger callbacks, and
			// it must have a child named CircleSlice with a SpriteRenderer.
			SpriteRenderer rend = Niddle.winGameObject.transform.FindChild("CircleSlice").GetComponent<SpriteRenderer>();
			Color start = rend.color;
			StartCoroutine(Blinking(rend, start, blinkColor));
    }

	IEnumerator Blinking(SpriteRenderer rend, Color start, Color end) {
		for (int i=0; i<3; i++) {
			rend.color = end;
			yield return wait;
			rend.color = start;
			yield return wait;
		}
		// The spinning flag clears only after the blink, so SpinStart is refused for those 1.2 s.
		isFortuneWheelSpinning = false;
		BeginYouWin(Niddle.winGameObject.name);
		GiveWinAmount(Niddle.winGameObject.name);
	}

	public void BeginYouWin (string name) {
		if(SoundManager.soundMode == SoundMode.SoundAndMusic) {
			youWin.Play();
		}
		youWinComponent.SetActive(true);
		nameOfWonValue = name;
		// youWinComponent needs a child named exactly like the slice. The wheel hides while the
		// popup scales 0.5 to 1.2 to 1 in 0.15 s.
		youWinComponent.transform.FindChild (nameOfWonValue).transform.gameObject.SetActive(true);
		wheel.SetActive(false);
        Helper.Animate(this, new Vector2(0.5f, 0.5f), new Vector2(1.2f, 1.2f), new Vector2(1f, 1f), 0.15f, delegate (Vector2 current, float value) {
			  youWinComponent.transform.localScale = current;
		  });
	}

	public void EndYouWin () {
		wheel.SetActive (true);
        Helper.Animate(this, new Vector2(1f, 1f), new Vector2(1.2f, 1.2f), new Vector2(0f, 0f), 0.15f, delegate (Vector2 current, float value) {
          youWinComponent.transform.localScale = current;
        }, delegate {
          youWinComponent.SetActive (false);
          // Skipped before any win, when there is no shown child to hide.
          if (!string.IsNullOrEmpty(nameOfWonValue)) {
            youWinComponent.transform.FindChild (nameOfWonValue).transform.gameObject.SetActive (false);
          }
        });
	}

	private void GiveWinAmount(string amountName)
	{
		// The slice name is the prize, so slice objects need integer names; int.Parse throws
		// otherwise and no balance is added.
		int amount = int.Parse(amountName);
		MelvoVel.Store.StoreManager.AddBalance(amount);
        AnalyticsService.ReportFortuneWheelWon(amount);
	}
}
