/*
 * Static front over one modal box and one loader box. The Display methods fill the shared
 * ModalOptions and ButtonOptions instances and hand them to the box, while two flags track what is
 * open. Every path into DisplayModal ignores the call while a modal is open, and that flag is
 * cleared only once CloseModal's close has finished. The canned modals wire button actions that
 * play the button sound and then run game, store or analytics calls, and the ButtonListeners
 * methods forward UI presses to the box. Static members reach state through the singleton's self,
 * so the manager instance must exist before they are used.
 */
using System;
using UnityEngine;
using MelvoVel.Foundation;
using MelvoVel.Ads;

public class ModalManager : Singleton<ModalManager>
{
    public enum Icon { None, Pause, Fail, Success, Warning, Rate, Wow, CoinRevive, VideoRevive }

    [SerializeField]
    ModalBox modalBox;

    [SerializeField]
    LoaderBox loaderBox;

    /// <summary>
    /// Set by DisplayModal and cleared only inside the close callback; it stops a second modal from
    /// opening over the first.
    /// </summary>
    bool _isOpenModal;
    /// <summary>
    /// Mirrors the loader's visibility so DisplayLoader can skip calls that would not change it.
    /// </summary>
    bool _isOpenLoader;

    static readonly Color pauseIconColor = new Color(252f / 255f, 195f / 255f, 66 / 255f);

    public static bool isOpenModal
    {
        get { return self._isOpenModal; }
    }

    public static bool isOpenLoader
    {
        get { return self._isOpenLoader; }
    }

    /// <summary>
    /// Hands the box a MonoBehaviour of the caller's choosing and hides both boxes, doing nothing
    /// if no instance exists yet. If it runs before Start, Start's SetMono(this) later replaces the
    /// MonoBehaviour passed here.
    /// </summary>
    public static void Initialize(MonoBehaviour mono)
    {
        if (self != null)
        {
            self.modalBox.SetMono(mono);
            self.modalBox.gameObject.SetActive(false);
            self.loaderBox.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Default wiring: the box runs on this manager and the loader starts hidden, whether or not
    /// Initialize was called.
    /// </summary>
    void Start()
    {
        modalBox.SetMono(this);
        loaderBox.SetActive(false);
    }

    /// <summary>
    /// Opens only when no modal is open; a call made while one is shown is dropped, not queued.
    /// </summary>
    public static void DisplayModal(ModalOptions options)
    {
        if (!self._isOpenModal)
        {
            self._isOpenModal = true;
            self.modalBox.Show(options);
        }
    }

    /// <summary>
    /// Does nothing when no modal is open. The callback runs before the flag is cleared, so while
    /// Close runs, and inside the callback, _isOpenModal is still true and any Display call is
    /// ignored.
    /// </summary>
    public static void CloseModal(Action callback = null)
    {
        if (self._isOpenModal)
            self.modalBox.Close(() =>
                {
                    if (callback != null)
                        callback();
                    self._isOpenModal = false;
                });
    }

    /// <summary>
    /// Changes the loader only when the requested state differs: DisplayLoader() while it is open,
    /// or DisplayLoader(false) while it is closed, does nothing.
    /// </summary>
    public static void DisplayLoader(bool show = true)
    {
        if (self._isOpenLoader && !show)
        {
            self.loaderBox.SetActive(false);
            self._isOpenLoader = false;
        }
        else if (!self._isOpenLoader && show)
        {
            self.loaderBox.SetActive(true);
            self._isOpenLoader = true;
        }
    }

    #region ButtonListeners
    /// <summary>
    /// Listeners for the modal's UI buttons; they go through self, so they act on the singleton's
    /// box whichever instance they are wired on.
    /// </summary>
    public void IconButton()
    {
        self.modalBox.RunIconAction();
    }

    public void PositiveButton()
    {
        self.modalBox.RunPositiveButtonAction();
    }

    public void FBButton()
    {
        self.modalBox.RunFBButtonAction();
    }

    public void NegativeButton()
    {
        self.modalBox.RunNegativeButtonAction();
    }

    public void NeutralButton()
    {
        self.modalBox.RunNeutralButtonAction();
    }
    #endregion

    #region Static Custom Usage Methods

    /// <summary>
    /// Builds a one-button modal whose press runs the caller's action, then re-enables UI clicks
    /// and plays the button sound. The whole call is skipped while a modal is open, and
    /// buttonAction is then never called.
    /// </summary>
    public static void DisplayOKModal(string buttonTitle,
                                      string modalTitle,
                                      string modalBodyText,
                                      Icon icon,
                                      Action buttonAction = null)
    {
        if (!isOpenModal)
        {
            ButtonOptions buttonOptions = ButtonOptions.GetSharedInstance();
            buttonOptions.positiveButtonText = buttonTitle;
            buttonOptions.positiveButtonAction = () =>
            {
                if (buttonAction != null)
                    buttonAction();
                
                UiManager.eligibleForClick = true;
                SoundManager.Play(SoundName.Button);
            };

            ModalOptions options = ModalOptions.GetSharedInstance();
            options.title = modalTitle;
            options.body = modalBodyText;
            options.icon = icon;
            options.buttonOptions = buttonOptions;

            DisplayModal(options);
        }
    }

    /// <summary>
    /// Resume modal: tapping the icon runs the same action as the resume button, which sets
    /// Time.timeScale back to 1 before resuming the game.
    /// </summary>
    public static void DisplayPauseModal()
    {
        if (self._isOpenModal)
        {
            return;
        }
        ButtonOptions buttonOptions = ButtonOptions.GetSharedInstance();
        buttonOptions.positiveButtonText = LocaleManager.Translate("resume");
        buttonOptions.positiveButtonAction = () =>
        {
            Time.timeScale = 1f;
            GameManager.Resume(true);
            SoundManager.Play(SoundName.Button);
        };

        buttonOptions.iconAction = buttonOptions.positiveButtonAction;

        ModalOptions options = ModalOptions.GetSharedInstance();
        options.title = LocaleManager.Translate("resume");
        options.body = LocaleManager.Translate("resume_game");
        options.icon = Icon.Pause;
        // Only this modal tints its icon; the others keep the white that ModalOptions.Reset sets.
        options.iconColor = pauseIconColor;
        options.buttonOptions = buttonOptions;

        DisplayModal(options);
    }

    /// <summary>
    /// Offers to share the best score. The share runs in the button sound's callback, and the
    /// negative button only plays the sound.
    /// </summary>
    public static void DisplayWowModal()
    {
        if (self._isOpenModal)
        {
            return;
        }

        ButtonOptions buttonOptions = ButtonOptions.GetSharedInstance();
        buttonOptions.fbButtonText = LocaleManager.Translate("share");
        buttonOptions.fbButtonAction = () =>
        {
            SoundManager.Play(SoundName.Button, () =>
            {
                FBActionHandler.Instance.ShareScoreOnFB(StatManager.GetBestScore());
            });
        };

        buttonOptions.negativeButtonAction = () =>
        {
            SoundManager.Play(SoundName.Button);
        };
        buttonOptions.negativeButtonText = LocaleManager.Translate("no");

        ModalOptions options = ModalOptions.GetSharedInstance();
        options.title = LocaleManager.Translate("share");
        options.body = LocaleManager.Translate("wow_panda");
        options.icon = Icon.Wow;
        options.buttonOptions = buttonOptions;

        DisplayModal(options);
    }

    public static void DisplayRateAppModal()
    {
        if (self._isOpenModal)
        {
            return;
        }

        // Reported each time the offer is made, before any choice; "Rated" is reported only after
        // the link is opened from the positive button.
        AnalyticsService.Report("Rate_Offered");

        ButtonOptions buttonOptions = ButtonOptions.GetSharedInstance();
        buttonOptions.positiveButtonText = LocaleManager.Translate("rate");
        buttonOptions.positiveButtonAction = () =>
        {
            // Sets the rate scheme before opening the store link, all inside the sound's callback.
            SoundManager.Play(SoundName.Button, () =>
            {
                SchemeManager.SetRateScheme();
                Application.OpenURL(LinkManager.GetLink(LinkName.RateAppShort));
                AnalyticsService.Report("Rated");
            });
        };

        buttonOptions.negativeButtonAction = () =>
        {
            SoundManager.Play(SoundName.Button);
        };
        buttonOptions.negativeButtonText = LocaleManager.Translate("no");

        ModalOptions options = ModalOptions.GetSharedInstance();
        options.icon = Icon.Rate;
        options.title = LocaleManager.Translate("rate");
        options.body = LocaleManager.Translate("enjoying_the_game");
        options.buttonOptions = buttonOptions;

        DisplayModal(options);
    }

    /// <summary>
    /// Coin revive: both buttons play the sound first, then run the caller's action if one was
    /// given, and the icon acts as the positive button.
    /// </summary>
    public static void DisplayExpertCoinReviveModal(Action positiveAction = null, Action negativeAction = null)
    {
        if (self._isOpenModal)
        {
            return;
        }

        AnalyticsService.Report("Expert_Revival_Offered_By_Coin");

        ButtonOptions buttonOptions = ButtonOptions.GetSharedInstance();
        buttonOptions.positiveButtonText = LocaleManager.Translate("resume");
        buttonOptions.positiveButtonAction = () =>
        {
            SoundManager.Play(SoundName.Button);

            if (positiveAction != null)
                positiveAction();
        };

        buttonOptions.negativeButtonAction = () =>
        {
            SoundManager.Play(SoundName.Button);

            if (negativeAction != null)
                negativeAction();
        };
        buttonOptions.negativeButtonText = LocaleManager.Translate("cancel");
        buttonOptions.iconAction = buttonOptions.positiveButtonAction;

        ModalOptions options = ModalOptions.GetSharedInstance();
        options.icon = Icon.CoinRevive;
        options.title = LocaleManager.Translate("resume_game");
        options.buttonOptions = buttonOptions;
        // Passed to the box through ModalOptions; modals that do not set it keep the 0 that Reset
        // gives.
        options.timeToClose = 3f;

        DisplayModal(options);
    }

    /// <summary>
    /// Same as the coin revive except for the icon and the analytics event name.
    /// </summary>
    public static void DisplayExpertVideoReviveModal(Action positiveAction = null, Action negativeAction = null)
    {
        if (self._isOpenModal)
        {
            return;
        }

        AnalyticsService.Report("Expert_Revival_Offered_By_Video");

        ButtonOptions buttonOptions = ButtonOptions.GetSharedInstance();
        buttonOptions.positiveButtonText = LocaleManager.Translate("resume");
        buttonOptions.positiveButtonAction = () =>
        {
            SoundManager.Play(SoundName.Button);

            if (positiveAction != null)
                positiveAction();
        };

        buttonOptions.negativeButtonAction = () =>
        {
            SoundManager.Play(SoundName.Button);

            if (negativeAction != null)
                negativeAction();
        };
        buttonOptions.negativeButtonText = LocaleManager.Translate("cancel");
        buttonOptions.iconAction = buttonOptions.positiveButtonAction;

        ModalOptions options = ModalOptions.GetSharedInstance();
        options.icon = Icon.VideoRevive;
        options.title = LocaleManager.Translate("resume_game");
        options.buttonOptions = buttonOptions;
        options.timeToClose = 3f;

        DisplayModal(options);
    }

    /// <summary>
    /// Confirms exit: yes plays the sound and then calls Application.Quit, no only plays the sound.
    /// </summary>
    public static void DisplayQuitModal()
    {
        if (self._isOpenModal)
        {
            return;
        }

        ButtonOptions buttonOptions = ButtonOptions.GetSharedInstance();
        buttonOptions.positiveButtonText = LocaleManager.Translate("yes");
        buttonOptions.positiveButtonAction = () =>
        {
            SoundManager.Play(SoundName.Button);
            Application.Quit();
        };

        buttonOptions.negativeButtonAction = () =>
        {
            SoundManager.Play(SoundName.Button);
        };
        buttonOptions.negativeButtonText = LocaleManager.Translate("no");

        ModalOptions options = ModalOptions.GetSharedInstance();
        options.title = LocaleManager.Translate("exit");
        options.body = LocaleManager.Translate("quit_game");
        options.icon = Icon.Fail;
        options.buttonOptions = buttonOptions;

        DisplayModal(options);
    }

    /// <summary>
    /// Shows an OK modal with no extra action; through DisplayOKModal the OK press still re-enables
    /// clicks and plays the sound.
    /// </summary>
    public static void DisplayNetworkProblemModal()
    {
        if (self._isOpenModal)
        {
            return;
        }
        
        DisplayOKModal(LocaleManager.Translate("ok"),
            LocaleManager.Translate("oops"),
            LocaleManager.Translate("there_was_a_problem_connection_to_the_network"),
            Icon.Fail);
    }

    /// <summary>
    /// Closes the loader and re-enables UI clicks first, so input comes back even if a modal is
    /// already open and the OK modal is skipped. For example, false gives the Fail icon, the oops
    /// title and the purchase-problem body.
    /// </summary>
    public static void DisplayPurchaseModal(bool purchaseSuccess)
    {
        DisplayLoader(false);
        UiManager.eligibleForClick = true;
        Icon icon = purchaseSuccess ? Icon.Success : Icon.Fail;
        string positiveButtonText = LocaleManager.Translate("ok");
        string modalTitle = purchaseSuccess ? LocaleManager.Translate("congratulation") : LocaleManager.Translate("oops");
        string modalBodyText = purchaseSuccess ? LocaleManager.Translate("successfully_purchased") : LocaleManager.Translate("there_was_a_problem_during_purchase");

        DisplayOKModal(positiveButtonText, modalTitle, modalBodyText, icon);
    }

    /// <summary>
    /// Like DisplayPurchaseModal but with restore texts; the flag defaults to true, so a call with
    /// no argument shows the success version.
    /// </summary>
    public static void DisplayRestorePurchaseModal(bool restoreSuccess = true)
    {
        DisplayLoader(false);
        Icon icon = restoreSuccess ? Icon.Success : Icon.Fail;
        string positiveButtonText = LocaleManager.Translate("ok");
        string modalTitle = restoreSuccess ? LocaleManager.Translate("congratulation") : LocaleManager.Translate("oops");
        string modalBodyText = restoreSuccess ? LocaleManager.Translate("restored_all_items") : LocaleManager.Translate("there_was_a_problem_during_restore_purchase");

        DisplayOKModal(positiveButtonText, modalTitle, modalBodyText, icon);
    }

    #endregion
}
