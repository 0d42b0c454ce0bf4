/*
 * The in-game HUD panel. Open registers the panel with the game, store and stat managers, counts a
 * new play unless a scheme is pending, resets the start flag and texts, slides the HUD in and
 * shows the menu platforms. The first tap attaches the player to the base platform, sets that
 * platform moving, and starts or revives the game. Later taps make the player jump. Game end
 * switches to the menu view and closes the panel, while pause and resume toggle Time.timeScale
 * together with the pause modal.
 */
using System.Text;
using MelvoVel.Ads;
using MelvoVel.Foundation;
using MelvoVel.Store;
using UnityEngine;
using UnityEngine.UI;

public class GameplayPanel : Panel, IGameEndHandler, IGamePauseHandler, IGameResumeHandler, IStatEvents, IStoreBalanceChangeHandler
{
		public Player player;
		public PlatformFactory platformFactory;
		/// <summary>
		/// Shared flag that is set by the first tap and cleared by Open and OnGameEnd; other
		/// classes such as Platform read it through clickToStart.
		/// </summary>
		private static bool _clickToStart;

		[Header ("Text References")]
		public Text tutorialOkButtonText;
		public Text balanceText;
		public Text newRecordText;
		public Text currentScoreText;
		public Text bestScoreTitle;
		public Text bestScoreText;
		public Text bestScorePercentPopupText;
		public GameObject bestScoreProgressBar;

		[Header ("Image References")]
		public Image bestScoreProgressFillImage;
		public Image bestScorePercentPopupBg;
		public Image newRecordBg;

		[Header ("RectTransform References")]
		public RectTransform gameplayPanel;
		public RectTransform newRecordRect;
		public RectTransform bestScoreProgressStartPosRect;
		public RectTransform bestScoreProgressEndPosRect;
		public RectTransform bestScoreProgressPopupRect;
		public RectTransform hudRect;
		private bool bestScoreProgressBarShouldShow = false;
		private bool isNewRecordAnimRunning = false;
		private bool isBestScoreProgressPopupAnimRunning = false;
		private Vector2 bestScoreProgressStartPos;
		private Vector2 bestScoreProgressMiddlePos;
		private Vector2 bestScoreProgressEndPos;
		private static bool revivePlay = false;
		private static bool gameWasPaused = false;

		public float playButtonTransition = 0.1f;
		public Transform playButton;
		public Animator playButtonAnimator;
		public Vector3 playButtonEndPos;

		private int bestScoreProgressThreshold = 10;
		private WaitForSeconds wait = new WaitForSeconds (2f);
		private Vector2 newRecordStartPos = new Vector2 (0, 75), newRecordMiddlePos = new Vector2 (0, -85f), newRecordEndPos = new Vector2 (0, -80f);
		private float speed = 0.15f;
		private Vector2 hudHiddenPos = new Vector2 (0, 100f), hudShownPos = new Vector2 (0, -125f);
		private static StringBuilder temp = new StringBuilder (10, 15);

		public static bool clickToStart {
				get {
						return _clickToStart;
				}
		}

		public void OpenForRevive ()
		{
				revivePlay = true;

				Open ();
		}

		public override void Open ()
		{
				GameManager.SetEventListener (this);
				StoreManager.SetEventListener (this);
				StatManager.SetEventListener (this);

				// A pending scheme skips the flush and the play count; the same condition later
				// makes the first tap revive instead of play.
				if (!SchemeManager.HasPendingScheme ()) {
						StatManager.Flush ();
						StatManager.AddTotalPlayed (1);
				}

				gameWasPaused = false;

				_clickToStart = false;

				player.destroyParticle.gameObject.SetActive (true);

				player.smoothFollow.Follow (true);

				playButtonAnimator.enabled = false;

				balanceText.text = StoreManager.GetBalance ().ToString ();

				currentScoreText.text = StatManager.GetCurrentScore ().ToString ();

				// With the threshold of 10, a best score of 9 gives false and 10 gives true.
				bestScoreProgressBarShouldShow = (StatManager.GetBestScore () >= bestScoreProgressThreshold) ? true : false;

				bestScoreTitle.text = LocaleManager.Translate ("best");
				bestScoreText.text = StatManager.GetBestScore ().ToString ();

				newRecordText.text = LocaleManager.Translate ("new_record");
				newRecordRect.anchoredPosition = newRecordStartPos;
				newRecordRect.gameObject.SetActive (false);

				isNewRecordAnimRunning = false;

				base.Open ();

				// Over half a second the HUD moves from y 100 to y -125 as the callback's t
				// advances.
				Helper.Animate (this, .5f, delegate (float t) {
						hudRect.anchoredPosition = Vector2.Lerp (hudHiddenPos, hudShownPos, t);
				});

				PlatformFactory.ShowMenuPlatforms ();
		}

		public void OnGameEnd (GameState gameState)
		{
				_clickToStart = false;
				player.OnEnd ();

				UiSceneView targetSceneView = new UiSceneView () {
						scene = UiSceneName.Gameplay,
						view = UiViewName.Menu
				};

				// The view change runs without a transition, and the panel closes only in the end
				// action after the view has changed.
				UiManager.ChangeView (targetSceneView, _endAction: delegate () {
						Close ();
				}, _transition: false);
		}

		public void OnStoreBalanceChanged (int balance, int amountAdded)
		{
				balanceText.text = balance.ToString ();
		}

		public void OnScoreWasLoaded ()
		{
		}

		public void OnGamePause ()
		{
				ModalManager.DisplayPauseModal ();
				// Setting timeScale to 0 also makes Time.deltaTime 0, which halts deltaTime-based
				// movement such as platforms, vehicles and parallax.
				Time.timeScale = 0;
		}

		public void OnGameResume ()
		{
				Time.timeScale = 1;
				ModalManager.CloseModal (null);
		}

		public void OnScoreUpdate (int currentScore)
		{
				currentScoreText.text = currentScore.ToString ();

				GameCenterManager.ReportProgress (LevelManager.GetSelectedLevelIndex (), currentScore);
		}

		public void OnBestScoreExceed (int currentScore)
		{
		}

		public void OnBestScoreUpdate (int currentScore)
		{
		}

		public void OnBestScoreProgressValueChange (int progress)
		{
		}

		public void OnShowBestScoreProgressCompletionPopup (int progress)
		{
		}

		private void OnApplicationPause (bool paused)
		{
				// Going to the background pauses the game only during active play after the first
				// tap.
				if (paused && clickToStart && GameManager.IsPlay ()) {
						GameManager.Pause (true);
				}
		}

		public void OnBackButtonPressed ()
		{
				if (clickToStart && GameManager.IsPlay ()) {
						GameManager.Pause (true);
				} else if (clickToStart && GameManager.IsPause ()) {
						GameManager.Resume (true);
				}
		}

		public void OnMouseClicked ()
		{
				// Taps are ignored while paused, so neither starting nor jumping can happen behind
				// the pause modal.
				if (GameManager.IsPause ()) {
						return;
				}

				// This is the first tap: nothing has started yet and the game is not in play.
				if (!clickToStart && !GameManager.IsPlay ()) {
						_clickToStart = true;
						// Making the player a child of the base platform lets it ride along as
						// that platform moves. It is also how Platform later finds the player.
						player.transform.parent = platformFactory.basePlatfrom.transform;
						platformFactory.basePlatfrom.Move (true);

						if (SchemeManager.HasPendingScheme ()) {
								GameManager.Revive (true);
						} else {
								GameManager.Play (true);
						}

				} else if (_clickToStart) {
						player.Jump ();
				}
		}
}
