/*
 * Fills in and animates a single reusable modal dialog. Show copies the options into the title,
 * body, icon, overlay and buttons, then scales the box in. Each Run...Action method invokes its
 * matching callback and asks ModalManager to close the dialog, while Close scales the box out and
 * hides it. isActive stops Show and the handlers from acting while a modal is up or closing.
 * Animations run as coroutines on the MonoBehaviour given to SetMono, which must be set before the
 * first Show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModalBox : MonoBehaviour
{
    [SerializeField] GameObject modal;
    [SerializeField] Transform modalBox;
    [SerializeField] Image overlay;
    [SerializeField] Text title;
    [SerializeField] Text body;
    [SerializeField] Image regular;
    [SerializeField] Image timer;
    [SerializeField] GameObject coinReviveIcon;
    [SerializeField] GameObject videoReviveIcon;
    
    [SerializeField] ModalButtons buttons;
    [SerializeField] ModalTimer modalTimer;

    [SerializeField] Sprite successSprite;
    [SerializeField] Sprite failSprite;
    [SerializeField] Sprite warningSprite;
    [SerializeField] Sprite pauseSprite;
    [SerializeField] Sprite rateSprite;
    [SerializeField] Sprite wowSprite;
    [SerializeField] Sprite videoReviveSprite;
    [SerializeField] Sprite coinReviveRegularSprite;
    [SerializeField] Sprite coinReviveTimerSprite;

    ModalOptions modalOptions;
    bool isActive;
    MonoBehaviour mono;
    /// <summary>
    /// Opening scales 1.1 → 0.9 → 1.0 for a small bounce, and closing plays the same steps
    /// backwards.
    /// </summary>
    Vector3 startScale = Vector3.one * 1.1f;
    Vector3 middleScale = Vector3.one * 0.9f;
    Vector3 endScale = Vector3.one;
    /// <summary>
    /// Seconds per leg of the scale animation, so each open or close takes about 0.12 seconds.
    /// </summary>
    float modalAnimationSpeed = 0.06f;

    /// <summary>
    /// Only the first MonoBehaviour given is kept, and later calls are ignored.
    /// </summary>
    public void SetMono(MonoBehaviour _mono)
    {
        if (mono == null)
        {
            mono = _mono;
        }
    }

    public void Show(ModalOptions options)
    {
        // A second Show while a modal is open or still closing is dropped, not queued.
        if (!isActive)
        {
            modalBox.gameObject.SetActive(true);

            modalOptions = options;
            isActive = true;

            modal.SetActive(true);

            SetText(title, options.title);
            SetText(body, options.body);
            SetIcon(regular, timer, options);
            SetOverlayAlpha(modalOptions.overlayAlpha);

            buttons.Show(options.buttonOptions);

            //timeToClose made custom modal duration
            if (options.timeToClose > 0)
            {
                // A positive timeToClose counts down on the timer icon and, when it runs out, acts
                // as if the negative button were pressed; the countdown only starts once the open
                // animation has finished.
                modalTimer.Set(timer, options.timeToClose, RunNegativeButtonAction);
                Animate(startScale, middleScale, endScale, modalAnimationSpeed, () => {
                    modalTimer.Run();
                });
            }
            else
            {
                Animate(startScale, middleScale, endScale, modalAnimationSpeed);
            }
        }
    }

    public void RunPositiveButtonAction()
    {
        if (isActive)
        {
            if (modalOptions.buttonOptions.positiveButtonAction != null) modalOptions.buttonOptions.positiveButtonAction();
            ModalManager.CloseModal();
        }
    }

    public void RunFBButtonAction()
    {
        if (isActive)
        {
            if (modalOptions.buttonOptions.fbButtonAction != null) modalOptions.buttonOptions.fbButtonAction();
            ModalManager.CloseModal();
        }
    }

    public void RunIconAction()
    {
        if (isActive)
        {
            // Unlike the other handlers, tapping the icon closes the modal only when an icon
            // action is set.
            if (modalOptions.buttonOptions.iconAction != null)
            {
                modalOptions.buttonOptions.iconAction();
                ModalManager.CloseModal();
            }
        }
    }

    /// <summary>
    /// Also serves as the timer's expiry handler.
    /// </summary>
    public void RunNegativeButtonAction()
    {
        if (isActive)
        {
            if (modalOptions.buttonOptions.negativeButtonAction != null) modalOptions.buttonOptions.negativeButtonAction();
            ModalManager.CloseModal();
        }
    }

    public void RunNeutralButtonAction()
    {
        if (isActive)
        {
            if (modalOptions.buttonOptions.neutralButtonAction != null) modalOptions.buttonOptions.neutralButtonAction();
            ModalManager.CloseModal();
        }
    }

    public void Close(Action callback = null)
    {
        if (isActive)
        {
            // Clearing the flag first makes repeated taps during the close animation do nothing,
            // and Stop keeps the timer from firing the negative action after dismissal.
            isActive = false;

            modalTimer.Stop();

            Animate(endScale, middleScale, startScale, modalAnimationSpeed, () =>
            {
                modal.SetActive(false);
                modalBox.gameObject.SetActive(false);

                if (callback != null) callback();
            });
        }
    }

    private void SetText(Text text, string value)
    {
        // Null or empty text hides the label instead of showing it blank.
        if (string.IsNullOrEmpty(value))
        {
            text.gameObject.SetActive(false);
        }
        else
        {
            text.gameObject.SetActive(true);
            text.text = value;
        }
    }
    private void SetOverlayAlpha(float alpha)
    {
        // Clamped to 0–1, so 1.5 becomes fully opaque.
        if (alpha < 0) alpha = 0;
        else if (alpha > 1) alpha = 1;

        overlay.color = new Color(overlay.color.r, overlay.color.g, overlay.color.b, alpha);
    }

    private void SetIcon(Image regularIcon, Image timerIcon, ModalOptions options)
    {
        if (options.icon != ModalManager.Icon.None)
        {
            Sprite regularSprite = null;
            Sprite timerSprite = null;

            regularIcon.transform.parent.gameObject.SetActive(true);
            // Both revive badges are hidden first so a badge from an earlier revive modal does not
            // carry over, and only the two revive cases turn one back on.
            coinReviveIcon.SetActive(false);
            videoReviveIcon.SetActive(false);

            switch (options.icon)
            {
                case ModalManager.Icon.Success:
                    regularSprite = successSprite;
                    break;

                case ModalManager.Icon.Fail:
                    regularSprite = failSprite;
                    break;

                case ModalManager.Icon.Warning:
                    regularSprite = warningSprite;
                    break;

                case ModalManager.Icon.Pause:
                    regularSprite = pauseSprite;
                    break;

                case ModalManager.Icon.Rate:
                    regularSprite = rateSprite;
                    break;

                case ModalManager.Icon.Wow:
                    regularSprite = wowSprite;
                    break;

                case ModalManager.Icon.VideoRevive:
                    regularSprite = videoReviveSprite;
                    timerSprite = videoReviveSprite;
                    coinReviveIcon.SetActive(false);
                    videoReviveIcon.SetActive(true);
                    break;

                case ModalManager.Icon.CoinRevive:
                    regularSprite = coinReviveRegularSprite;
                    timerSprite = coinReviveTimerSprite;
                    coinReviveIcon.SetActive(true);
                    videoReviveIcon.SetActive(false);
                    break;

                // Any other icon value leaves both sprites null.
                default:
                    break;
            }

            // Without a timer only the regular icon shows; with one, the timer image also shows
            // timerSprite, which stays null for every icon except the two revive types.
            if (options.timeToClose <= 0)
            {
                regularIcon.sprite = regularSprite;
                regularIcon.gameObject.SetActive(true);

                timerIcon.gameObject.SetActive(false);
            }
            else
            {
                regularIcon.sprite = regularSprite;
                regularIcon.gameObject.SetActive(true);

                timerIcon.sprite = timerSprite;
                timerIcon.gameObject.SetActive(true);
            }

            // The tint applies only to the regular icon.
            regularIcon.color = options.iconColor;
        }
        else
        {
            // Icon None hides the whole holder, the regular icon's parent.
            regularIcon.transform.parent.gameObject.SetActive(false);
        }
    }

    private void Animate(Vector3 startScale, Vector3 middleScale, Vector3 endScale, float speed, Action action = null)
    {
        mono.StartCoroutine(IAnim(modalBox, startScale, middleScale, endScale, speed, action));
    }

    private IEnumerator IAnim(Transform modalBox, Vector3 startScale, Vector3 middleScale, Vector3 endScale, float speed, Action action = null)
    {
        // Each leg advances by deltaTime/speed per frame and lasts about speed seconds; the scale
        // is then snapped to the exact target because the last lerp step stops short of 1.
        for (float i = 0; i < 1; i += (Time.deltaTime / speed))
        {
            modalBox.localScale = Vector3.Lerp(startScale, middleScale, i);
            yield return null;
        }
        modalBox.localScale = middleScale;

        for (float i = 0; i < 1; i += (Time.deltaTime / speed))
        {
            modalBox.localScale = Vector3.Lerp(middleScale, endScale, i);
            yield return null;
        }
        modalBox.localScale = endScale;

        if (action != null) action();
    }
}
