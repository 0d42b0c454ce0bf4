/*
 * Keeps a static registry of UI views, tracks the current and previous view, and switches views
 * either inside the active scene or by loading another scene, optionally behind a fade of the
 * configured overlay image. Initialize must run first: it registers the views, deactivates them
 * and opens the configured default view. A change inside the same scene runs the caller's start,
 * middle and end callbacks around the fade and swaps views while the overlay is opaque. A change
 * to another scene stores the target and its remaining callbacks in static fields; the swap
 * completes only when OnLevelWasLoaded is called after the load. eligibleForClick and
 * isViewOnTransition block input while a change is running.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

namespace MelvoVel.Foundation
{
    /// <summary>
    /// UiManager class is used for managing the Views i.e GUI along with the scene transition.
    /// </summary>
    /// <remarks>
    /// User of this class should only use public API.
    /// </remarks>
    public sealed class UiManager
    {
        #region variables ...

        /// <summary>
        /// Registry searched by GetView and GetView&lt;T&gt;; views can come from different scenes,
        /// and lookups return the first match in registration order.
        /// </summary>
        private static List<UiView> views = new List<UiView>();
        private static MonoBehaviour mono = null;
        private static UiConfig config = null;
        /// <summary>
        /// Callbacks saved by a cross-scene change and run later by OnLevelWasLoaded, because the
        /// new scene loads between the two halves of the change.
        /// </summary>
        private static System.Action onLevelWasLoadedEndAction, onLevelWasLoadedMiddleAction = null;
        /// <summary>
        /// Rebuilt on each faded change from the overlay's current RGB: startColor has alpha 0
        /// (clear) and endColor has alpha 1 (opaque).
        /// </summary>
        private static Color startColor, middleColor, endColor;
        /// <summary>
        /// Recomputed on every change; OnLevelWasLoaded acts only when the latest change targeted
        /// another scene.
        /// </summary>
        private static bool viewIsInSameScene = false;
        private static UiView previousView = null;
        private static UiView currentView = null;
        private static bool _isViewOnTransition = false;
        /// <summary>
        /// Cleared when a change starts and set again when it finishes; UiViewChanger also clears
        /// it before it requests a change, so a double tap starts one change.
        /// </summary>
        public static bool eligibleForClick = false;
        private static bool onLevelWasLoadedRaiseEvent = true;
        private static UiSceneView onLevelWasLoadedTarget;
        /// <summary>
        /// Makes OnLevelWasLoaded handle a given cross-scene change once; _ChangeView resets it.
        /// </summary>
        private static bool alreadySceenWasLoaded;
        private static bool firstViewWasLoaded = false;
        private static bool transition = false;
        /// <summary>
        /// Shared scratch counter that Initialize, GetView and WalkThroughView each overwrite
        /// before their loops.
        /// </summary>
        private static int count = 0;
        /// <summary>
        /// False until the first change. That first change is treated as a same-scene change and
        /// only fades from opaque to clear.
        /// </summary>
        private static bool isItFirstWasUiChanged = false;
        #endregion

        #region public properties ...
        public static bool isViewOnTransition
        {
            get
            {
                return _isViewOnTransition;
            }
        }
        #endregion

        #region public methods ...
        public static void Initialize(MonoBehaviour _mono, UiConfig _config, params UiView[] _views)
        {
            // Only the first call has any effect, because init is never reset.
            if (!init)
            {
                init = true;
                mono = _mono;
                config = _config;
                count = _views.Length;

                for (int i = 0; i < count; i++)
                {
                    // Views are appended without the duplicate check that AddView applies.
                    views.Add(_views[i]);
                }

                // Hides every view without raising its events, so only the default view is visible
                // once the first change runs.
                WalkThroughView(delegate (UiView view)
                {
                    view.SetActive(false, false);
                });

                //Changed to gameObject SetActive() for nullRef Error because sometimes it is disable at first frame in UnityEditor.
                config.fadeOverlay.gameObject.SetActive(true);

                // Opens the default view with a fade and with events. Because this is the first
                // change, the target is assumed to be in the active scene.
                _ChangeView(config.defaultView, null, null, null, true, true);
            }
        }

        public static UiView GetCurrentView()
        {
            return currentView;
        }

        public static bool IsCurrentViewEquals(UiSceneName scene, UiViewName view)
        {
            // Both the view name and the scene must match. A view with the right name in another
            // scene gives false.
            if(currentView != null && currentView.viewName.view == view)
            {
                if(currentView.viewName.scene == scene)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsCurrentViewEquals(UiSceneView sceneView)
        {
            if (currentView != null && currentView.viewName.Equals(sceneView))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the default from AppConfig, not from the config passed to Initialize.
        /// </summary>
        public static UiSceneView GetDefaultView()
        {
            return AppConfig.GetUiConfig().defaultView;
        }

       

        public static void AddView(UiView view)
        {
            if (!Exists(view))
            {
                views.Add(view);
            }
        }

        public static void RemoveView(UiView view)
        {
            if (Exists(view))
            {
                views.Remove(view);
            }
        }

        public static T GetView<T>() where T : UiView
        {
            // Returns the first registered view whose runtime type is T or derives from it.
            // Returns null when none does.
            count = views.Count;

            for (int i = 0; i < count; i++)
            {
                if (views[i] is T)
                {
                    return views[i] as T;
                }
            }
            return null;
        }

        public static UiView GetView(UiViewName viewName)
        {
            // Matches only the view part of the name and ignores the scene, so the first
            // registered view with that name wins.
            count = views.Count;

            for (int i = 0; i < count; i++)
            {
                if (views[i].viewName.view == viewName)
                {
                    return views[i];
                }
            }
            return null;
        }

        public static bool Exists(UiView view)
        {
            if (views != null)
            {
                return views.Contains(view);
            }
            return false;
        }

        public static List<UiView> GetUiViews()
        {
            return views;
        }

        public static bool SetActiveView<T>(bool value) where T : UiView
        {
            // The found view becomes current even when value is false, and the old current view
            // moves to previousView. Other views are not touched.
            UiView view = GetView<T>();

            if (view != null)
            {
                SetCurrentView(view);
                view.SetActive(value, true);
                return true;
            }

            return false;
        }

        public static void SetCurrentView(UiView view)
        {
            // Shifts the current view into previousView, so only one step of history is kept.
            previousView = currentView;
            currentView = view;
        }

        public static void WalkThroughView(Action<UiView> action)
        {
            // The count is read once, so views added by the action during the walk are not
            // visited.
            count = views.Count;

            for (int i = 0; i < count; i++)
            {
                action(views[i]);
            }
        }

        public static void ChangeView(UiSceneView sceneView, bool transition = true, bool raiseEvent = true)
        {
            _ChangeView(sceneView, null, null, null, transition, raiseEvent);
        }

        public static void ChangeView(UiSceneView sceneView, System.Action _startAction = null, System.Action _middleAction = null, System.Action _endAction = null, bool _transition = true, bool raiseEvent = true)
        {
            _ChangeView(sceneView, _startAction, _middleAction, _endAction, _transition, raiseEvent);
        }

        public static void ChangeView(UiView view, System.Action _startAction, System.Action _middleAction, System.Action _endAction, bool _transition = true, bool raiseEvent = true)
        {
            // Uses the view's own scene and name as the target. The view does not have to be
            // registered for this overload.
            _ChangeView(view.viewName, _startAction, _middleAction, _endAction, _transition, raiseEvent);
        }

        private static void _ChangeView(UiSceneView target, System.Action _startAction, System.Action _middleAction, System.Action _endAction, bool _transition = true, bool raiseEvent = true)
        {
            // Saved for OnLevelWasLoaded, which chooses between fading and swapping at once.
            transition = _transition;
            eligibleForClick = false;
            _isViewOnTransition = true;
            // Allows OnLevelWasLoaded to run once more for this change.
            alreadySceenWasLoaded = false;

            string activeSceneName = SceneManager.GetActiveScene().name;
            if (!isItFirstWasUiChanged)
            {
                viewIsInSameScene = true;
            }
            else
            {
                // Compares the scene enum's name with the active scene's name. For example, a
                // target scene named Game while Menu is active takes the scene-loading branch.
                viewIsInSameScene = activeSceneName.Equals(target.scene.ToString()) ? true : false;
            }

            if (raiseEvent)
            {
                // The outgoing view gets its closing event before any fade starts.
                if (currentView != null)
                {
                    currentView.OnUiViewClosing();
                }
            }

            #region fade transition ...
            if (_transition)
            {
                // Only the alpha differs between the two colors, so the fade changes opacity and
                // keeps the overlay's tint.
                startColor = new Color(config.fadeOverlay.color.r, config.fadeOverlay.color.g, config.fadeOverlay.color.b, 0f);
                endColor = new Color(config.fadeOverlay.color.r, config.fadeOverlay.color.g, config.fadeOverlay.color.b, 1f);
                config.fadeOverlay.gameObject.SetActive(true);
            }
            #endregion

            if (viewIsInSameScene)
            {
                UiView _target = GetView(target.view);

                if (_transition)
                {
                    // On the first change the overlay is treated as already opaque. The start
                    // callback runs at once, then the middle callback and the swap run at the
                    // beginning of the fade to clear, and the end callback runs once the overlay
                    // is clear.
                    if (!isItFirstWasUiChanged)
                    {
                        isItFirstWasUiChanged = true;
                        if (_startAction != null)
                        {
                            _startAction();
                        }

                        mono.StartCoroutine(Fade(endColor, startColor, delegate ()
                        {
                            if (_middleAction != null)
                            {
                                _middleAction();
                            }
                            OnViewChageInSameSceneStartAction(_target, raiseEvent);
                        }, delegate ()
                        {
                            if (_endAction != null)
                            {
                                _endAction();
                            }

                            OnViewChangeInSameSceneEndAction(_target, raiseEvent);
                        }
                        ));
                    }
                    else
                    {
                        // The first fade goes from clear to opaque with the start callback at its
                        // beginning. When it ends, a second fade back to clear swaps the views at
                        // its beginning, while the overlay is fully opaque, and runs the end
                        // callback after it.
                        mono.StartCoroutine(Fade(startColor, endColor, _startAction, delegate ()
                        {
                            mono.StartCoroutine(Fade(endColor, startColor, delegate ()
                            {
                                if (_middleAction != null)
                                {
                                    _middleAction();
                                }
                                OnViewChageInSameSceneStartAction(_target, raiseEvent);
                            }, delegate ()
                            {
                                if (_endAction != null)
                                {
                                    _endAction();
                                }

                                OnViewChangeInSameSceneEndAction(_target, raiseEvent);
                            }
                            ));
                        }
                        ));
                    }
                }
                else
                {
                    // Without a transition everything runs at once in order: start, middle, swap,
                    // end, then finish.
                    if (_startAction != null)
                    {
                        _startAction();
                    }
                    if (_middleAction != null)
                    {
                        _middleAction();
                    }

                    OnViewChageInSameSceneStartAction(_target, raiseEvent);

                    if (_endAction != null)
                    {
                        _endAction();
                    }

                    OnViewChangeInSameSceneEndAction(_target, raiseEvent);
                }
            }
            else
            {
                // Only the start callback runs before the load. The middle and end callbacks, the
                // event flag and the target wait for OnLevelWasLoaded.
                onLevelWasLoadedMiddleAction = _middleAction;
                onLevelWasLoadedEndAction = _endAction;
                onLevelWasLoadedRaiseEvent = raiseEvent;
                onLevelWasLoadedTarget = target;

                if (_transition)
                {
                    mono.StartCoroutine(Fade(startColor, endColor, _startAction, delegate ()
                    {
                        // SceneManager.LoadScene completes on a later frame, so the outgoing view
                        // is deactivated and told it closed while its scene is still loaded.
                        SceneManager.LoadScene(target.scene.ToString());

                        if (currentView != null)
                        {
                            currentView.SetActive(false, onLevelWasLoadedRaiseEvent);

                            if (onLevelWasLoadedRaiseEvent)
                            {
                                currentView.OnUiViewCloseFinish();
                            }
                        }
                    }
                    ));
                }
                else
                {
                    if (_startAction != null)
                    {
                        _startAction();
                    }

                    // Without a transition the load is requested at once, after the start
                    // callback. The overlay stays as it is until OnLevelWasLoadedEndAction hides
                    // it.
                    SceneManager.LoadScene(target.scene.ToString());

                    if (currentView != null)
                    {
                        currentView.SetActive(false, onLevelWasLoadedRaiseEvent);

                        if (onLevelWasLoadedRaiseEvent)
                        {
                            currentView.OnUiViewCloseFinish();
                        }
                    }
                }
            }
        }

        static void OnViewChageInSameSceneStartAction(UiView _target, bool raiseEvent)
        {
            // Closes the outgoing view first. If _target is null, the closed view stays as
            // currentView.
            if (currentView != null)
            {
                currentView.SetActive(false, raiseEvent);
                if (raiseEvent)
                {
                    currentView.OnUiViewCloseFinish();
                }
            }
            if (_target != null)
            {
                // The target becomes current before it is activated, so GetCurrentView already
                // returns it inside OnUiViewOpening.
                SetCurrentView(_target);
                _target.SetActive(true, raiseEvent);

                if (raiseEvent)
                {
                    _target.OnUiViewOpening();
                }
            }
        }

        static void OnViewChangeInSameSceneEndAction(UiView _target, bool raiseEvent)
        {
            // The overlay is hidden only when there is a target. With a null target it stays
            // active at its last color.
            if (_target != null)
            {
                config.fadeOverlay.gameObject.SetActive(false);

                if (raiseEvent)
                {
                    _target.OnUiViewOpenFinish();
                }
            }

            // Input is enabled again whatever the target was.
            eligibleForClick = true;
            _isViewOnTransition = false;
        }

        public static void OnLevelWasLoaded()
        {// loads on level change
            // Does nothing after a same-scene change or on a repeated call for the same load.
            if (!viewIsInSameScene && !alreadySceenWasLoaded)
            {
                alreadySceenWasLoaded = true;

                //Changed to gameObject SetActive() for nullRef Error because sometimes it is disable at first frame in UnityEditor.
                config.fadeOverlay.gameObject.SetActive(true);

                // Looks up the target by view name in the static registry after the new scene has
                // loaded.
                UiView target = GetView(onLevelWasLoadedTarget.view);

                if (transition)
                {
                    // Reuses the colors from the change that started the load: it fades from
                    // opaque to clear, swapping at the start and finishing at the end.
                    mono.StartCoroutine(Fade(endColor, startColor, delegate () { OnLevelWasLoadedStartAction(target); }, delegate () { OnLevelWasLoadedEndAction(target); } ));
                }
                else
                {
                    OnLevelWasLoadedStartAction(target);
                    OnLevelWasLoadedEndAction(target);
                }
            }
        }

        static void OnLevelWasLoadedStartAction(UiView target)
        {
            // Unlike the same-scene path, no old view is closed here, because that was done just
            // before the load.
            if (onLevelWasLoadedMiddleAction != null)
            {
                onLevelWasLoadedMiddleAction();
            }

            if (target != null)
            {
                SetCurrentView(target);
                target.SetActive(true, onLevelWasLoadedRaiseEvent);
                if (onLevelWasLoadedRaiseEvent)
                {
                    target.OnUiViewOpening();
                }
            }
        }

        static void OnLevelWasLoadedEndAction(UiView target)
        {
            if (onLevelWasLoadedEndAction != null)
            {
                onLevelWasLoadedEndAction();
            }

            if (target != null && onLevelWasLoadedRaiseEvent)
            {
                target.OnUiViewOpenFinish();
            }

            // Unlike the same-scene end step, the overlay is hidden even when the target was not
            // found.
            config.fadeOverlay.gameObject.SetActive(false);

            eligibleForClick = true;
            _isViewOnTransition = false;
        }

        public static void OnBackButtonPressed()
        {
            // Back presses are ignored during a change. This checks the transition flag, not
            // eligibleForClick.
            if (!_isViewOnTransition)
            {
                if (currentView != null)
                {
                    currentView.OnBackButtonPressed();
                }
            }
        }

        public static void OnClicked()
        {
            if (!_isViewOnTransition)
            {
                if (currentView != null)
                {
                    currentView.OnMouseClicked();
                }
            }
        }
        #endregion

        #region private methods ...
        static bool init = false;
        /// <summary>
        /// Runs the start callback before the first frame and the end callback after the overlay is
        /// set exactly to the end color. Progress grows by deltaTime / fadeDuration each frame; for
        /// example, a fadeDuration of 0.5 at 60 frames per second gives about 0.033 per frame, or
        /// about 30 frames. A zero duration makes the step infinite, so the loop ends after one
        /// frame.
        /// </summary>
        static IEnumerator Fade(Color _startColor, Color _endColor, System.Action _startAction, System.Action _endAction)
        {
            if (_startAction != null)
            {
                _startAction();
            }

            for (float i = 0f; i < 1f; i += Time.deltaTime / config.fadeDuration)
            {
                config.fadeOverlay.color = Color.Lerp(_startColor, _endColor, i);
                yield return null;
            }

            config.fadeOverlay.color = _endColor;

            if (_endAction != null)
            {
                _endAction();
            }
        }
        #endregion
    }
}
