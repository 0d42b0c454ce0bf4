/*
 * Callbacks for score events: the score loading, each new score, passing and updating the best
 * score, and best-score progress.
 */
namespace MelvoVel.Foundation
{
  public interface IStatEvents
  {
    void OnScoreWasLoaded();
    void OnScoreUpdate(int currentScore);
    void OnBestScoreExceed(int currentScore);
    void OnBestScoreUpdate(int currentScore);
    void OnBestScoreProgressValueChange(int progress);
    void OnShowBestScoreProgressCompletionPopup(int progress);
  }
}
