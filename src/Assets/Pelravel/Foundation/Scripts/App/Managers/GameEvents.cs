/*
 * Game lifecycle states and one handler interface per event. Play, end, did-play and did-end
 * handlers receive the state, so one handler can tell a normal, revive or tutorial run apart.
 * Pause and resume carry no data.
 */
namespace MelvoVel.Foundation {

	public enum GameState {
		None,
		OnPlay,
		OnPlayRevive,
		OnPlayTutorial,
		OnPause,
		OnResume,
		OnEnd,
		OnEndRevive,
		OnEndTutorial,
		DidPlay,
		DidPlayRevive,
		DidPlayTutorial,
		DidEnd,
		DidEndRevive,
		DidEndTutorial
	}

	public interface IGamePlayHandler {
		void OnGamePlay(GameState gameState);
	}

	public interface IGameEndHandler {
		void OnGameEnd(GameState gameState);
	}

	public interface IGamePauseHandler {
		void OnGamePause();
	}

	public interface IGameResumeHandler {
		void OnGameResume();
	}

	public interface IGameDidPlayHandler {
		void DidGamePlay(GameState gameState);
	}

	public interface IGameDidEndHandler {
		void DidGameEnd(GameState gameState);
	}
}
