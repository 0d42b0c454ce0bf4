/*
 * Shows one featured ad as a popup over a tinted overlay. The static API acts on the first
 * instance that ran Awake. Show filters each request: nothing happens while the popup is open or
 * animating, optionally nothing for a repeated gameplay count, and the rest pass a random roll
 * against the configured frequency. InternalShow, called at once or after a delay, picks an ad
 * from HouseAd.GetFeaturedAd, weighted by featurePriority or uniformly, and shows it with or
 * without a fade. Closing hides it instantly or with a fade, then notifies the handler set by
 * SetEventListener once and drops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MelvoVel.HouseAd
{
    public class FeaturedAdUi : MonoBehaviour
    {
        /// <summary>
        /// Gameplay count recorded at the last accepted Show. It starts at -1, so the default count
        /// of 0 is not skipped the first time.
        /// </summary>
        private static int gameplayForFeaturedAd = -1;

        [SerializeField]
        private GameObject parent = null;
        [SerializeField]
        private Image overlay = null;
        [SerializeField]
        private RawImage featuredAd = null;
        [SerializeField]
        private Image closeImage = null;

        /// <summary>
        /// OnClickAdImage closes the popup only while this is true; every close path sets it back
        /// to false.
        /// </summary>
        private static bool enableImageClick = false;

        /// <summary>
        /// True while an open or close fade runs. Show and the fading close path refuse to start
        /// while it is set.
        /// </summary>
        bool busy = false;
        private HouseAdSettings settings = null;
        private HouseAdData randomFeaturedAd = null;
        private bool _isOpen = false;
        private static IFeaturedAdCloseHandler featuredAdCloseHandler = null;
        private Color transparentColor = Color.clear;
        private Color whiteColor = Color.white;

        /// <summary>
        /// Set by the first instance to run Awake and never replaced; the static members need such
        /// an instance to exist.
        /// </summary>
        private static FeaturedAdUi self;

        public static bool isOpen()
        {
            return self._isOpen;
        }

        void Awake()
        {
            if (self == null)
            {
                self = this;
            }

            // Starts hidden until Show is called.
            parent.SetActive(false);
        }

        public static void SetEventListener(MonoBehaviour listener)
        {
            // A listener that does not implement IFeaturedAdCloseHandler leaves the handler null,
            // so no close callback is made.
            featuredAdCloseHandler = listener as IFeaturedAdCloseHandler;
        }

        public static void Close()
        {
            self.OnClickCloseButton();
        }

        // Callback from UI (overlay, close image)
        public void OnClickCloseButton()
        {
            //Logic to transition
            if (!settings.featuredAdSettings.closeTransition)
            {
                // Resets all three images to clear so a later open starts from transparent.
                // Settings are loaded only by Show, so closing before any Show fails.
                overlay.color = transparentColor;
                featuredAd.color = transparentColor;
                closeImage.color = transparentColor;

                parent.SetActive(false);

                _isOpen = false;
                enableImageClick = false;
                busy = false;

                // The handler is called once and then removed, so it must be set again for each
                // popup.
                if (featuredAdCloseHandler != null)
                {
                    featuredAdCloseHandler.OnCloseFeaturedAdUi();
                    featuredAdCloseHandler = null;
                }
            }
            else if (settings.featuredAdSettings.closeTransition && !busy)
            {
                // A close request while an open fade is running is ignored, because busy is still
                // true.
                busy = true;
                StartCoroutine(
                    Animate(settings.featuredAdSettings.fadeSpeed,
                    delegate (float value)
                    {
                        // Overlay alpha goes from the configured alpha down to 0, while the ad and
                        // the close image fade from white to clear.
                        overlay.color = new Color(
                            settings.featuredAdSettings.overlayColor.r,
                            settings.featuredAdSettings.overlayColor.g,
                            settings.featuredAdSettings.overlayColor.b,
                            Mathf.Lerp(settings.featuredAdSettings.alpha, 0, value));

                        Color tempColor = Color.Lerp(whiteColor, transparentColor, value);
                        featuredAd.color = tempColor;
                        closeImage.color = tempColor;
                    },
                    delegate
                    {
                        parent.SetActive(false);

                        _isOpen = false;
                        enableImageClick = false;
                        busy = false;

                        if (featuredAdCloseHandler != null)
                        {
                            featuredAdCloseHandler.OnCloseFeaturedAdUi();
                            featuredAdCloseHandler = null;
                        }
                    }));
            }
        }

        public static void Show(int totalGameplayed = 0)
        {
            // While an open fade is running, busy is true and _isOpen is still false, so this
            // check covers both states.
            if (self._isOpen || self.busy)
            {
                // Don't show ad
                return;
            }

            if (self.settings == null)
            {
                self.settings = HouseAdSettings.GetInstance();
            }

            // With skipSameGameplay set, a second request with the same gameplay count shows
            // nothing.
            if (self.settings.featuredAdSettings.skipSameGameplay && totalGameplayed == gameplayForFeaturedAd)
            {
                // Don't show ad
                return;
            }

            // The roll is an integer from 0 to 99, and the ad shows only for 1 to frequency. For
            // example, a frequency of 30 shows it 30 times in 100 on average, 0 never shows it,
            // and 99 or more shows it 99 times in 100.
            int rnd = UnityEngine.Random.Range(0, 100);
            if (rnd > self.settings.featuredAdSettings.frequency || rnd <= 0/*disable featuredAd*/)
            {
                // Don't show ad
                return;
            }

            // Recorded before any delay, so a repeat request during the delay is already skipped
            // as the same gameplay.
            gameplayForFeaturedAd = totalGameplayed;

            if (self.settings.featuredAdSettings.loadDelay > 0)
            {
                // The delayed call is found by method name, so renaming InternalShow breaks it.
                self.Invoke("InternalShow", self.settings.featuredAdSettings.loadDelay);
            }
            else
            {
                self.InternalShow();
            }
        }

        void InternalShow()
        {
            parent.SetActive(true);

            List<HouseAdData> featuredAdList = HouseAd.GetFeaturedAd();
            int featuredAdListSize = featuredAdList.Count;

            if (settings.GetApiVersion() == HouseAdSettings.ApiVersion.v2)
            {
                int totalPriority = self.settings.featuredAdSettings.GetTotalPriority();
                float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);
                for (int i = 0; i < featuredAdListSize; i++)
                {
                    // Each ad takes its share of the total priority from settings, and the random
                    // value is reduced by each share it passes. For example, priorities 2, 1 and 1
                    // give shares 0.5, 0.25 and 0.25; a value of 0.6 passes the first ad, leaves
                    // 0.1, and picks the second. If no ad matches, randomFeaturedAd keeps its
                    // previous value.
                    float currentValue = (float)featuredAdList[i].featurePriority / totalPriority;

                    if (randomValue <= currentValue)
                    {
                        self.randomFeaturedAd = featuredAdList[i];
                        break;
                    }

                    randomValue = randomValue - currentValue;
                }
            }
            else if (settings.GetApiVersion() == HouseAdSettings.ApiVersion.v1)
            {
                // Random.Range with integers excludes the upper bound, so every index is valid,
                // but an empty list fails here.
                self.randomFeaturedAd = featuredAdList[UnityEngine.Random.Range(0, featuredAdList.Count)];
            }

            self.featuredAd.texture = self.randomFeaturedAd.featuredTexture;

            if (settings.featuredAdSettings.openTransition)
            {
                // _isOpen becomes true only after the fade finishes, so until then only busy
                // blocks Show and the fading close.
                busy = true;
                StartCoroutine(
                    Animate(settings.featuredAdSettings.fadeSpeed,
                    delegate (float value)
                    {
                        overlay.color = new Color(
                            settings.featuredAdSettings.overlayColor.r,
                            settings.featuredAdSettings.overlayColor.g,
                            settings.featuredAdSettings.overlayColor.b,
                            Mathf.Lerp(0, settings.featuredAdSettings.alpha, value));

                        Color tempColor = Color.Lerp(transparentColor, whiteColor, value);
                        featuredAd.color = tempColor;
                        closeImage.color = tempColor;
                    },
                    delegate
                    {
                        _isOpen = true;
                        busy = false;
                    }));
            }
            else
            {
                // The instant path uses overlayColor's own alpha, while the fade path uses
                // featuredAdSettings.alpha.
                overlay.color = settings.featuredAdSettings.overlayColor;

                featuredAd.color = whiteColor;
                closeImage.color = whiteColor;

                _isOpen = true;
                busy = false;
            }
        }

        public void OnClickAdImage()
        {
            if (enableImageClick)
            {
                OnClickCloseButton();
            }
        }

        IEnumerator Animate(float time, Action<float> run, Action callback = null)
        {
            // i grows by deltaTime / time each frame, so a time of 0.25 at 60 frames per second
            // takes about 15 frames. After the loop the final state is applied with exactly 1, and
            // then the callback runs.
            for (float i = 0; i <= 1.0f; i += Time.deltaTime / time)
            {
                run.Invoke(i);
                yield return null;
            }

            run.Invoke(1);

            if (callback != null)
            {
                callback.Invoke();
            }
        }
    }
}
