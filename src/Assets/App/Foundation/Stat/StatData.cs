/// <summary>
/// Holds cumulative play statistics. The average is total score divided by games played, truncated,
/// and 0 when no games were played, e.g. 250/3 gives 83.
/// </summary>
public class StatData
{
  public int bestScore;
  public int lastScore;
  public long totalScore;
  public int totalPlayed;
  public long totalTimespent;  // seconds

  public int average
  {
    get { return totalPlayed != 0 ? (int)(totalScore / totalPlayed) : 0; }
  }
}
