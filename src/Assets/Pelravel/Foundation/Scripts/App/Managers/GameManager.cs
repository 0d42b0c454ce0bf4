/*
 * A static state machine for one game session: flag fields track playing, paused, ended, tutorial
 * and revive, currentState records the last transition, and the shared timer measures play time.
 * Initialize must run first, because Play, Revive, Resume and End call the timer without a null
 * check. One listener is registered through SetEventListener, and each transition calls the
 * matching handler if that handler is set. Transitions also latch "did" flags, which are delivered
 * once when a listener is registered later. End dispatches to the revive ending, the tutorial
 * ending or the normal ending, in that order.
 */
using UnityEngine;

namespace MelvoVel.Foundation {

	public sealed class GameManager {

		private const string FIRST_TUTORIAL_KEY 	= "first_tutorial";

		/// <summary>
		/// Starts true, so calling End before any Play skips the normal ending branch and raises
		/// nothing.
		/// </summary>
		private static bool _isEnd = true;
		private static bool _isPlay;
		private static bool _isPause;
		private static bool _isTutorial;
		private static bool _isRevive;

		private static bool _didPlay;
		private static bool _didPlayTutorial;
		private static bool _didPlayRevive;
		private static bool _didEnd;
		private static bool _didEndTutorial;
		private static bool _didEndRevive;

		private static bool isInitialized;
		private static bool firstTutorialWasPlayed;

		private static GameState currentState;

		private static SimpleTimer gameTimer;

		private static IGameEndHandler gameEndHandler;
		private static IGamePlayHandler gamePlayHandler;
		private static IGamePauseHandler gamePauseHandler;
		private static IGameResumeHandler gameResumeHandler;
		private static IGameDidPlayHandler gameDidPlayHandler;
		private static IGameDidEndHandler gameDidEndHandler;

		private GameManager() {
		}

		public static bool IsPlay() {
			return _isPlay;
		}

		public static bool IsPause() {
			return _isPause;
		}

		public static void Initialize(SimpleTimer timer) {

			if(isInitialized == false) {
				// Only the first call keeps its timer and reads the preference. A missing key
				// reads as 0, so on a fresh install the flag is false.
				isInitialized = true;
				gameTimer = timer;

				// first game tutorial
				firstTutorialWasPlayed = PlayerPrefs.GetInt(FIRST_TUTORIAL_KEY) >= 1 ? true : false;
			}
		}


		public static bool FirstTutorialWasPlayed() {
			return firstTutorialWasPlayed;
		}
		
		/// <summary>
		/// Updates the cached flag and the stored preference together, so FirstTutorialWasPlayed
		/// agrees without rereading PlayerPrefs.
		/// </summary>
		public static void SetFirstTutorial() {
			firstTutorialWasPlayed = true;
			PlayerPrefs.SetInt(FIRST_TUTORIAL_KEY, 1);
		}

		/// <summary>
		/// Each flag is cleared only when its handler exists, so undelivered events wait for a
		/// later call. For example, Play then End with no listener leaves _didPlay and _didEnd set,
		/// and the next SetEventListener delivers DidPlay and then DidEnd.
		/// </summary>
		private static void RaiseDidEventListeners() {
			if(_didPlay && gameDidPlayHandler != null) {
				gameDidPlayHandler.DidGamePlay(GameState.DidPlay);
				_didPlay = false;
			}

			if(_didPlayTutorial && gameDidPlayHandler != null) {
				gameDidPlayHandler.DidGamePlay(GameState.DidPlayTutorial);
				_didPlayTutorial = false;
			}

			if(_didPlayRevive && gameDidPlayHandler != null) {
				gameDidPlayHandler.DidGamePlay(GameState.DidPlayRevive);
				_didPlayRevive = false;
			}

			if(_didEnd && gameDidEndHandler != null) {
				gameDidEndHandler.DidGameEnd(GameState.DidEnd);
				_didEnd = false;
			}

			if(_didEndTutorial && gameDidEndHandler != null) {
				gameDidEndHandler.DidGameEnd(GameState.DidEndTutorial);
				_didEndTutorial = false;
			}

			if(_didEndRevive && gameDidEndHandler != null) {
				gameDidEndHandler.DidGameEnd(GameState.DidEndRevive);
				_didEndRevive = false;
			}
		}

		/// <summary>
		/// Each `as` cast yields null for any interface the listener lacks, and that null replaces
		/// the previous handler, so only the latest listener receives events.
		/// </summary>
		public static void SetEventListener(MonoBehaviour listener) {
			gameEndHandler 			= listener as IGameEndHandler;
			gamePlayHandler 		= listener as IGamePlayHandler;
			gamePauseHandler		= listener as IGamePauseHandler;
			gameResumeHandler		= listener as IGameResumeHandler;
			gameDidPlayHandler		= listener as IGameDidPlayHandler;
			gameDidEndHandler		= listener as IGameDidEndHandler;

			RaiseDidEventListeners();
		}

		public static GameState GetCurrentGameState() {
			return currentState;
		}

		public static float GetCurrentGameElapsedTime() {
			return gameTimer.elapsedTime;
		}

		/// <summary>
		/// Pause clears _isPlay, so calling Play while paused starts a fresh run with the timer
		/// reset instead of resuming.
		/// </summary>
		public static void Play(bool raiseEvent = true) {
			if(_isPlay == false) {
				_isPause = false;
				_isPlay = true;
				_isEnd  = false;
				_didPlay = true;
				currentState = GameState.OnPlay;
				
				if(raiseEvent && gamePlayHandler != null) {
					gamePlayHandler.OnGamePlay(currentState);
				}

				gameTimer.Reset();
				gameTimer.StartTimer();
			}
		}

		/// <summary>
		/// There is no guard, so each call restarts the timer and raises OnGamePlay again, even
		/// during play.
		/// </summary>
		public static void Revive(bool raiseEvent = true) {
			_isEnd = false;
			_isPlay = true;
			_isRevive = true;
			_didPlayRevive = true;
			currentState = GameState.OnPlayRevive;
			
			if(raiseEvent && gamePlayHandler != null) {
				gamePlayHandler.OnGamePlay(currentState);
			}
			
			gameTimer.Reset();
			gameTimer.StartTimer();
		}

		/// <summary>
		/// Reached only through End while _isRevive is set. It leaves _isTutorial unchanged.
		/// </summary>
		private static void EndRevive(bool raiseEvent = true) {
			_isEnd = true;
			_isPlay = false;
			_isRevive = false;
			_isPause = false;
			_didEndRevive = true;
			currentState = GameState.OnEndRevive;
			
			if(raiseEvent && gameEndHandler != null) {
				gameEndHandler.OnGameEnd(currentState);
			}
			
			gameTimer.Stop();
		}

		/// <summary>
		/// Sets only the tutorial flags and state. Play, end and the timer are left as they are.
		/// </summary>
		public static void PlayTutorial(bool raiseEvent = true) {
			if(_isTutorial == false) {
				_isTutorial = true;
				_didPlayTutorial = true;
				currentState = GameState.OnPlayTutorial;
				
				if(raiseEvent && gamePlayHandler != null) {
					gamePlayHandler.OnGamePlay(currentState);
				}
			}
		}

		/// <summary>
		/// Clears every activity flag and marks the session ended, but it does not stop the timer.
		/// </summary>
		private static void EndTutorial(bool raiseEvent = true) {
			if(_isTutorial) {
				_isTutorial = false;
				_isRevive = false;
				_isEnd = true;
				_isPause = false;
				_isPlay = false;
				_didEndTutorial = true;
				currentState = GameState.OnEndTutorial;
				
				if(raiseEvent && gameEndHandler != null) {
					gameEndHandler.OnGameEnd(currentState);
				}
			}
		}

		/// <summary>
		/// Accepts a null timer, so Pause can run before Initialize.
		/// </summary>
		public static void Pause(bool raiseEvent = true) {
			if(_isPause == false) {
				_isPause = true;
				_isPlay = false;
				currentState = GameState.OnPause;
				
				if(raiseEvent && gamePauseHandler != null) {
					gamePauseHandler.OnGamePause();
				}
				
				if(gameTimer != null) {
					gameTimer.Pause();
				}
			}
		}

		public static void Resume(bool raiseEvent = true) {
			if(_isPause) {
				_isPause = false;
				_isPlay = true;
				currentState = GameState.OnResume;
				
				if(raiseEvent && gameResumeHandler != null) {
					gameResumeHandler.OnGameResume();
				}
				
				gameTimer.Resume();
			}
		}

		/// <summary>
		/// When both revive and tutorial are active, the first End ends the revive and a second End
		/// ends the tutorial.
		/// </summary>
		public static void End(bool raiseEvent = true) {
			// check revive state first and revert it before returning to origin state
			if(_isRevive) {
				EndRevive(raiseEvent);
				return;
			}

			if(_isTutorial) {
				EndTutorial(raiseEvent);
				return;
			}

			// Repeated End calls raise OnEnd and set _didEnd only once per run.
			if(_isEnd == false) {
				_isRevive = false;
				_isEnd = true;
				_isPause = false;
				_isPlay = false;
				_didEnd = true;
				currentState = GameState.OnEnd;

				if(raiseEvent && gameEndHandler != null) {
					gameEndHandler.OnGameEnd(currentState);
				}
				
				gameTimer.Stop();
			}
		}
	}
}
