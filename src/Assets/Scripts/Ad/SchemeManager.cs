/*
 * Decides which ad-related prompt to raise from the round statistics passed to Execute: a one-time
 * wow prompt, a rate-app prompt, a first or recurring interstitial, or an expert or periodic
 * revive offer. Each decision is reported to a single ISchemeEventsHandler listener. All state is
 * static, and Initialize must run first to load thresholds from AdSettings and one-time flags from
 * PlayerPrefs; otherwise Execute does nothing. Execute reads the check methods (WowScheme,
 * RateScheme, ExpertScheme, PeriodicReviveScheme, FirstScheme, InterstitialScheme) and picks one
 * branch of a fixed priority chain. It then persists served flags through the Set methods and
 * fires revive callbacks through RaiseExpertPeriodicSchemeEvent. A pending scheme set between
 * calls makes the next Execute take a short path instead of the chain.
 */
using UnityEngine;

namespace MelvoVel.Ads
{
    public sealed class SchemeManager
    {
        /// <summary>
        /// Kinds of scheme returned by the check methods and stored as the pending or periodic
        /// scheme; None means no scheme applies.
        /// </summary>
        public enum SchemeType
        {
            None,
            ExpertCoinRevive,
            ExpertVideoRevive,
            PeriodicCoinRevive,
            PeriodicVideoRevive,
            Interstitial
        }

        /// <summary>
        /// PlayerPrefs keys for the one-time flags; each holds 1 once its scheme is served and
        /// reads back as 0, meaning false, when never written.
        /// </summary>
        const string FIRST_SCHEME_KEY = "first_interstitial";
        const string RATE_SCHEME_KEY = "was_shown_rate_app";
        const string WOW_SCHEME_KEY = "was_shown_wow";
        const string INTERRUPT_KEY = "no_interrupt";

        //Is first scheme served
        static bool wasFirstSchemeServed;

        //Is wow scheme served
        static bool wasWowSchemeServed;

        //Is rate scheme served
        static bool wasRateSchemeServed;

        //is interrupted
        static bool interrupt;
        /// <summary>
        /// Sum of the gameplay elapsed passed to Interruption while interrupt is false; kept only
        /// in memory and zeroed by Initialize, so it restarts with each process.
        /// </summary>
        static float noInterrruptCounter;

        //Interstitial counter
        static int interstitialGameplayCounter;
        /// <summary>
        /// Round count and summed elapsed since the last reset; compared by InterstitialScheme and
        /// zeroed by ResetInterstitialSchemeCounter.
        /// </summary>
        static float interstitalGameplayElapsedCounter;

        //Pending scheme until next game session
        static SchemeType pendingScheme;

        /// <summary>
        /// Periodic revive raised by the latest Execute; set back to None at the start of each
        /// Execute and set otherwise only by RaiseExpertPeriodicSchemeEvent when a listener exists.
        /// </summary>
        static SchemeType periodicReviveScheme;

        /// <summary>
        /// Receives every scheme callback; when null, flags and counters still change but no
        /// callback fires.
        /// </summary>
        static ISchemeEventsHandler eventsListener;

        /// <summary>
        /// Thresholds read by every check method; null until Initialize, so calling those methods
        /// earlier throws NullReferenceException.
        /// </summary>
        static SchemeSettings settings;

        /// <summary>
        /// The private constructor blocks instances, so every caller works on the same static
        /// state.
        /// </summary>
        private SchemeManager()
        {
        }

        /// <summary>
        /// Set once by Initialize and never cleared, so later Initialize calls are no-ops.
        /// </summary>
        static bool init = false;
        public static bool IsInitialized()
        {
            return init;
        }

        /// <summary>
        /// The as cast yields null for a MonoBehaviour that does not implement
        /// ISchemeEventsHandler, which silently turns off all callbacks; a later call replaces the
        /// earlier listener.
        /// </summary>
        public static void SetEventListener(MonoBehaviour listener)
        {
            eventsListener = listener as ISchemeEventsHandler;
        }

        /// <summary>
        /// Must run before Execute and the check methods; because of the init guard, a repeat call
        /// does not reread PlayerPrefs even if the stored values have changed.
        /// </summary>
        public static void Initialize()
        {
            if (!init)
            {
                init = true;

                if (settings == null)
                {
                    settings = AdSettings.GetInstance().schemeSettings;
                }

                // Each flag is true only when its stored value is non-zero.
                wasFirstSchemeServed = PlayerPrefs.GetInt(FIRST_SCHEME_KEY) != 0;
                wasWowSchemeServed = PlayerPrefs.GetInt(WOW_SCHEME_KEY) != 0;
                wasRateSchemeServed = PlayerPrefs.GetInt(RATE_SCHEME_KEY) != 0;
                interrupt = PlayerPrefs.GetInt(INTERRUPT_KEY) != 0;

                noInterrruptCounter = 0;
            }
        }

        /// <summary>
        /// Makes the next Execute take the pending path, which clears the value once it has been
        /// handled.
        /// </summary>
        public static void SetPendingScheme(SchemeType schemeType)
        {
            pendingScheme = schemeType;
        }

        public static bool HasPendingScheme()
        {
            return pendingScheme != SchemeType.None;
        }

        public static SchemeType GetPendingScheme()
        {
            return pendingScheme;
        }

        public static void ClearPendingScheme()
        {
            pendingScheme = SchemeType.None;
        }

        /// <summary>
        /// Execute schemes.
        /// </summary>
        public static void Execute(int totalGameplayed, float currentGameplayElapsed, int currentScore, int bestScore, int balance, bool isAdRevomed, bool isVideoAvailable, bool isInterstitialAvailable)
        {
            // Without Initialize, Execute returns having changed nothing, counters included.
            if (IsInitialized())
            {
                // Both checks run before any branch so every branch sees the same answers; neither
                // one marks anything as served.
                bool isWowScheme = WowScheme(bestScore);
                bool isRateScheme = RateScheme(totalGameplayed);

                // Cleared first so that GetPeriodicReviveScheme reports only what this call
                // raises.
                SetPeriodicReviveScheme(SchemeType.None);

                if (HasPendingScheme())
                {
                    SchemeType pending = GetPendingScheme();
                    // A pending video revive also zeroes the interstitial counters, restarting the
                    // count toward the next interstitial; a pending coin revive leaves them
                    // unchanged.
                    if (pending == SchemeType.ExpertVideoRevive || pending == SchemeType.PeriodicVideoRevive)
                    {
                        if (eventsListener != null)
                            eventsListener.OnPendingVideoReviveScheme();

                        ResetInterstitialSchemeCounter();

                        DebugLog("pending video revive scheme",
                            totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                            currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                    }
                    else if (pending == SchemeType.ExpertCoinRevive || pending == SchemeType.PeriodicCoinRevive)
                    {
                        // Passes minBalance, the balance bar used by the coin checks, to the
                        // listener.
                        if (eventsListener != null)
                            eventsListener.OnPendingPeriodicCoinScheme(settings.minBalance);

                        DebugLog("pending coin revive scheme",
                            totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                            currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                    }


                    // This condition is true exactly when isWowScheme is true; a due rate prompt
                    // is not raised on the pending path.
                    if ((isWowScheme && isRateScheme) || isWowScheme)
                    {
                        SetWowScheme();

                        if (eventsListener != null)
                            eventsListener.OnWowScheme();

                        DebugLog("wow, rate or wow scheme",
                            totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                            currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);

                    }

                    // The pending path skips the interstitial counters and the interruption
                    // accounting, and a pending Interstitial value only reaches this clear.
                    ClearPendingScheme();
                }
                else
                {
                    // The counters include the current round before InterstitialScheme reads them.
                    interstitialGameplayCounter++;
                    interstitalGameplayElapsedCounter += currentGameplayElapsed;

                    // As a side effect, adds this round's elapsed to the no-interrupt total.
                    bool interruption = Interruption(currentGameplayElapsed);

                    // Wow is shown alone, with no ad, when ads are removed or the player is still
                    // inside the no-interrupt period; the return skips SetInterruption.
                    if (((isWowScheme && isRateScheme) || isWowScheme) && (isAdRevomed || !interruption))
                    {
                        SetWowScheme();

                        if (eventsListener != null)
                            eventsListener.OnWowScheme();

                        DebugLog("wow, rate or wow scheme",
                            totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                            currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);

                        return;
                    }

                    // Past the no-interrupt period with ads active, the flag is persisted at once,
                    // so Interruption returns true in every later session.
                    if (!isAdRevomed && interruption)
                    {
                        SetInterruption();

                        SchemeType expertScheme = ExpertScheme(currentScore, bestScore, balance, isVideoAvailable);
                        SchemeType periodicScheme = PeriodicReviveScheme(balance, currentScore, bestScore, isVideoAvailable);


                        // Only whether these results are None matters; their type values are not
                        // used further.
                        bool isFirstScheme = FirstScheme(isInterstitialAvailable) != SchemeType.None;
                        bool isInterstitialScheme = InterstitialScheme(currentGameplayElapsed) != SchemeType.None;

                        // Exactly one branch of this chain runs, tried in the order wow, rate,
                        // first interstitial, expert, interstitial, periodic. When wow is due, an
                        // expert revive is downgraded to the periodic one.
                        if (isWowScheme && isRateScheme && (expertScheme != SchemeType.None))
                        {
                            SetWowScheme();

                            if (eventsListener != null)
                                eventsListener.OnWowScheme();

                            // periodicScheme is passed even in this expert branch; if it is None,
                            // RaiseExpertPeriodicSchemeEvent fires nothing.
                            RaiseExpertPeriodicSchemeEvent(periodicScheme);

                            DebugLog("wow, rate, expert scheme. show wow, and convert expert to periodic revive button",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                        else if (isWowScheme && isRateScheme && (periodicScheme != SchemeType.None))
                        {
                            SetWowScheme();

                            if (eventsListener != null)
                                eventsListener.OnWowScheme();

                            RaiseExpertPeriodicSchemeEvent(periodicScheme);

                            DebugLog("wow, rate, periodic scheme. show wow and periodic revive button",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                        else if (isWowScheme && expertScheme != SchemeType.None)
                        {
                            SetWowScheme();

                            if (eventsListener != null)
                                eventsListener.OnWowScheme();

                            RaiseExpertPeriodicSchemeEvent(periodicScheme);

                            DebugLog("wow, expert scheme. show wow and convert expert to periodic revive button",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                        else if (isWowScheme && periodicScheme != SchemeType.None)
                        {
                            SetWowScheme();

                            if (eventsListener != null)
                                eventsListener.OnWowScheme();

                            RaiseExpertPeriodicSchemeEvent(periodicScheme);

                            DebugLog("wow, periodic scheme. show wow and periodic revive button",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                        else if (isRateScheme && expertScheme != SchemeType.None)
                        {
                            // Rate is held back here: OnRateAppScheme is not called and no flag is
                            // set. RateScheme is true again only when totalGameplayed next lands
                            // on a multiple of rateThreshold, for example 60 after 30.
                            RaiseExpertPeriodicSchemeEvent(expertScheme);

                            DebugLog("rate, expert scheme. show only expert revive modal, rate will show in next game",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                        else if (isRateScheme && periodicScheme != SchemeType.None)
                        {
                            // Execute never calls SetRateScheme, so the rate flag stays false
                            // until some other caller sets it.
                            if (eventsListener != null)
                                eventsListener.OnRateAppScheme();

                            RaiseExpertPeriodicSchemeEvent(periodicScheme);

                            DebugLog("rate, periodic scheme. show rate and periodic revive button",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                        else if (isWowScheme)
                        {
                            // Reached when wow is due but no revive applies.
                            SetWowScheme();

                            if (eventsListener != null)
                                eventsListener.OnWowScheme();

                            DebugLog("wow scheme.",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);

                        }
                        else if (isRateScheme)
                        {
                            // Reached when rate is due but no revive applies.
                            if (eventsListener != null)
                                eventsListener.OnRateAppScheme();

                            DebugLog("rate scheme.",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                        else if (isFirstScheme && periodicScheme != SchemeType.None)
                        {
                            // Persisted before the callback, so the first interstitial counts as
                            // served even with no listener attached.
                            SetFirstScheme();

                            // The counters are reset only when a listener exists; without one they
                            // keep growing.
                            if (eventsListener != null)
                            {
                                eventsListener.OnInterstitialScheme();
                                ResetInterstitialSchemeCounter();
                            }

                            RaiseExpertPeriodicSchemeEvent(periodicScheme);

                            DebugLog("first interstitial, periodic scheme. show interstitial and periodic revival button",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                        else if (isFirstScheme)
                        {
                            SetFirstScheme();

                            if (eventsListener != null)
                            {
                                eventsListener.OnInterstitialScheme();
                                ResetInterstitialSchemeCounter();
                            }

                            DebugLog("first interstitial scheme.",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                        else if (expertScheme != SchemeType.None)
                        {
                            // The expert revive is raised with its own type here, not downgraded
                            // to periodic.
                            RaiseExpertPeriodicSchemeEvent(expertScheme);

                            DebugLog("expert scheme.",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                        else if (isInterstitialScheme && periodicScheme != SchemeType.None)
                        {
                            // Interstitial due by InterstitialScheme, paired with the periodic
                            // revive.
                            if (eventsListener != null)
                            {
                                eventsListener.OnInterstitialScheme();
                                ResetInterstitialSchemeCounter();
                            }

                            RaiseExpertPeriodicSchemeEvent(periodicScheme);

                            DebugLog("interstital, periodic revival scheme. show interstital and revival button",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                        else if (isInterstitialScheme)
                        {
                            if (eventsListener != null)
                            {
                                eventsListener.OnInterstitialScheme();
                                ResetInterstitialSchemeCounter();
                            }

                            DebugLog("interstital scheme.",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                        else if (periodicScheme != SchemeType.None)
                        {
                            RaiseExpertPeriodicSchemeEvent(periodicScheme);

                            DebugLog("periodic scheme.",
                                totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                                currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                        }
                    }
                    else
                    {
                        // Ads are removed or the player is still in the no-interrupt period: the
                        // counters were still incremented above, but nothing fires.
                        DebugLog("no interrupt or ad remove scheme.",
                            totalGameplayed, interstitialGameplayCounter, interstitalGameplayElapsedCounter,
                            currentGameplayElapsed, currentScore, bestScore, isVideoAvailable, isInterstitialAvailable);
                    }
                }
            }
        }

        /// <summary>
        /// Read after Execute to learn which periodic revive, if any, that call raised.
        /// </summary>
        public static SchemeType GetPeriodicReviveScheme()
        {
            return periodicReviveScheme;
        }

        static void SetPeriodicReviveScheme(SchemeType scheme)
        {
            periodicReviveScheme = scheme;
        }

        /// <summary>
        /// Maps a revive type to its callback; None and Interstitial fire nothing. Only the
        /// periodic types record periodicReviveScheme, and only when a listener exists.
        /// </summary>
        public static void RaiseExpertPeriodicSchemeEvent(SchemeType type)
        {
            switch (type)
            {
                case SchemeType.ExpertVideoRevive:
                    if (eventsListener != null)
                        eventsListener.OnExpertVideoReviveScheme();
                    break;
                case SchemeType.ExpertCoinRevive:
                    if (eventsListener != null)
                        eventsListener.OnExpertCoinReviveScheme();
                    break;
                case SchemeType.PeriodicVideoRevive:
                    if (eventsListener != null)
                    {
                        SetPeriodicReviveScheme(SchemeType.PeriodicVideoRevive);
                        eventsListener.OnPeriodicVideoReviveScheme();
                    }
                    break;
                case SchemeType.PeriodicCoinRevive:
                    if (eventsListener != null)
                    {
                        SetPeriodicReviveScheme(SchemeType.PeriodicCoinRevive);
                        eventsListener.OnPeriodicCoinReviveScheme();
                    }
                    break;
            }
        }

        /// <summary>
        /// Is require to show wow scheme.
        /// </summary>
        public static bool WowScheme(int bestScore)
        {
            // True only while wow is unserved and bestScore reaches wowThreshold; with a threshold
            // of 40, bestScore 40 gives true and 39 gives false.
            if (!wasWowSchemeServed)
            {
                if (bestScore >= settings.wowThreshold)
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Writes PlayerPrefs only on the first call; later calls do nothing.
        /// </summary>
        static void SetWowScheme()
        {
            if (!wasWowSchemeServed)
            {
                wasWowSchemeServed = true;
                PlayerPrefs.SetInt(WOW_SCHEME_KEY, 1);
            }
        }


        /// <summary>
        /// Is required to show rate app scheme.
        /// </summary>
        public static bool RateScheme(int totalGameplayed)
        {
            if (!wasRateSchemeServed)
            {
                // Modulo test: with rateThreshold 30, a totalGameplayed of 0, 30 or 60 gives true
                // and 31 gives false; a rateThreshold of 0 throws DivideByZeroException.
                if (totalGameplayed % settings.rateThreshold == 0)
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        public static void SetRateScheme()
        {
            if (!wasRateSchemeServed)
            {
                wasRateSchemeServed = true;
                PlayerPrefs.SetInt(RATE_SCHEME_KEY, 1);
            }
        }

        /// <summary>
        /// Does game can interrupt user.
        /// </summary>
        static bool Interruption(float currentGameplayElapsed)
        {
            // Once interrupt is set, this returns true without touching the counter. Before that,
            // with a threshold of 70 and rounds of 25, the totals are 25, 50 and 75, so the third
            // call returns true.
            if (!interrupt)
            {
                noInterrruptCounter = noInterrruptCounter + currentGameplayElapsed;

                if (noInterrruptCounter < settings.noInterruptThreshold)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Persists the flag so that Initialize reads it back in later sessions.
        /// </summary>
        public static void SetInterruption()
        {
            if (!interrupt)
            {
                interrupt = true;
                PlayerPrefs.SetInt(INTERRUPT_KEY, 1);
            }
        }

        /// <summary>
        /// Offers the first interstitial only while it is unserved and the caller reports one
        /// available.
        /// </summary>
        static SchemeType FirstScheme(bool isInterstitialAvailable)
        {
            if (!wasFirstSchemeServed && isInterstitialAvailable)
            {
                return SchemeType.Interstitial;
            }
            else
            {
                return SchemeType.None;
            }
        }

        static void SetFirstScheme()
        {
            if (!wasFirstSchemeServed)
            {
                wasFirstSchemeServed = true;
                PlayerPrefs.SetInt(FIRST_SCHEME_KEY, 1);
            }
        }

        /// <summary>
        /// Is required to show expert revive scheme.
        /// </summary>
        static SchemeType ExpertScheme(int currentScore, int bestScore, int balance, bool isVideoAvailable)
        {
            // Coin is preferred over video. Both need currentScore to reach expertReviveMinScore
            // and expertBestScorePercent of bestScore; with best 50 at 80, the bar is 40, so 40
            // qualifies and 39 does not. Coin also needs useCoinRevival and a balance of at least
            // minBalance, while video needs isVideoAvailable.
            if (settings.useCoinRevival && balance >= settings.minBalance && currentScore >= settings.expertReviveMinScore && currentScore >= (bestScore * (settings.expertBestScorePercent / 100.0f)))
                return SchemeType.ExpertCoinRevive;
            else if (currentScore >= settings.expertReviveMinScore && currentScore >= (bestScore * (settings.expertBestScorePercent / 100.0f)) && isVideoAvailable)
                return SchemeType.ExpertVideoRevive;
            else
                return SchemeType.None;
        }

        /// <summary>
        /// Is require to show interstitial scheme.
        /// </summary>
        static SchemeType InterstitialScheme(float currentGameplayElapsed)
        {
            // Due after one long round, when elapsed reaches
            // interstitialMaxGamplayElapsedThreshold, or when both counters reach their
            // thresholds; with 3 and 30, rounds of 8, 12 and 15 give count 3 and sum 35, so the
            // result is Interstitial.
            if (currentGameplayElapsed >= settings.interstitialMaxGamplayElapsedThreshold || (interstitialGameplayCounter >= settings.interstitialGamplayThreshold && interstitalGameplayElapsedCounter >= settings.interstitialGamplayElapsedThreshold))
                return SchemeType.Interstitial;
            else
                return SchemeType.None;
        }

        public static SchemeType PeriodicReviveScheme(int balance, int currentScore, int bestScore, bool isVideoAvailable)
        {
            // Uses the same coin-before-video order as ExpertScheme, but the only score bar is
            // periodicReviveMinScore, with no best-score ratio.
            if (settings.useCoinRevival && balance >= settings.minBalance && currentScore >= settings.periodicReviveMinScore)
            {
                return SchemeType.PeriodicCoinRevive;
            }
            else if (isVideoAvailable && currentScore >= settings.periodicReviveMinScore)
            {
                return SchemeType.PeriodicVideoRevive;
            }

            return SchemeType.None;
        }

        /// <summary>
        /// Called by Execute after an interstitial or a pending video revive; being public, it can
        /// also be called from outside.
        /// </summary>
        public static void ResetInterstitialSchemeCounter()
        {
            interstitialGameplayCounter = 0;
            interstitalGameplayElapsedCounter = 0;
        }

        public static void DebugLog(string msg, int totalGameplay, int interstitialGameplayCounter, float interstitialGameplayCounterElapsed, float currentGameplayElapsed, int currentScore, int bestScore, bool isVideoAvailable, bool isInterstitialAvailable)
        {
            // Relies on settings loaded by Initialize. The interstitialGameplayCounter parameter
            // hides the field of the same name, so the logged count is the argument passed in.
            if(settings.debugMode)
            {
                Debug.Log("AdManager : " + msg.ToUpper());
                Debug.Log("AdManager : Total Gameplay - " + totalGameplay);
                Debug.Log("AdManager : Interstitial Gameplay Counter - " + interstitialGameplayCounter);
                Debug.Log("AdManager : Interstitial Gameplay Elapsed Counter - " + interstitalGameplayElapsedCounter);
                Debug.Log("AdManager : Current Gameplay Elapsed : " + currentGameplayElapsed);
                Debug.Log("AdManager : Current Score - " + currentScore);
                Debug.Log("AdManager : Best Score - " + bestScore);
                Debug.Log("AdManager : Is Video Available - " + isVideoAvailable);
                Debug.Log("AdManager : Is Interstitial Available - " + isInterstitialAvailable);
            }
        }
    }
}
