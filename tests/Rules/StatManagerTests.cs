using MelvoVel.Foundation;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StatManagerTests
{
    [Fact]
    public void ScoresBestTotalsAndTimeAreKeptAndSavedThroughPlayerPrefs()
    {
        StatManager.SetKey("stats_test", true);
        // Flush ends the game: the current score moves to the last score and the current one goes
        // to 0.
        StatManager.Flush();
        int best = StatManager.GetBestScore();
        long total = StatManager.GetTotalScore();
        int played = StatManager.GetTotalPlayed();
        long spent = StatManager.GetTotalTimeSpent();

        StatManager.AddTotalPlayed(1);
        // A score past the best raises the best and a celebration; once cleared, a lower score
        // does not raise it again.
        StatManager.AddScore(best + 3);
        Assert.Equal(best + 3, StatManager.GetCurrentScore());
        Assert.Equal(best + 3, StatManager.GetBestScore());
        Assert.True(StatManager.IsTimeForBestScoreCelebration());
        StatManager.ClearBestScoreCelebration();
        StatManager.Flush();
        Assert.Equal(best + 3, StatManager.GetLastScore());
        Assert.Equal(0, StatManager.GetCurrentScore());

        StatManager.AddTotalPlayed(1);
        StatManager.AddScore(1);
        Assert.Equal(best + 3, StatManager.GetBestScore());
        Assert.False(StatManager.IsTimeForBestScoreCelebration());
        Assert.Equal(total + best + 4, StatManager.GetTotalScore());
        // Average is the total score over games played, truncated; two games were added here.
        Assert.Equal((int)((total + best + 4) / (played + 2)), StatManager.GetAverage());

        // Time is kept in whole seconds: 3725.6 counts as 3725, that is 1h 2m 5s.
        StatManager.AddTotalTimeSpent(3725.6f);
        Assert.Equal(spent + 3725, StatManager.GetTotalTimeSpent());
        // The exact text is checked only when no earlier time was saved under this key.
        if (spent == 0)
            Assert.Equal("1h 2m 5s ", StatManager.GetFormattedTotalTimeSpent());

        StatManager.SaveStatData();
        StatData saved = StatManager.LoadStatData("stats_test");
        Assert.Equal(best + 3, saved.bestScore);
        Assert.Equal(best + 3, saved.lastScore);
        Assert.Equal(total + best + 4, saved.totalScore);
        Assert.Equal(played + 2, saved.totalPlayed);
        Assert.Equal(spent + 3725, saved.totalTimespent);
        // Saved under the key followed by "_stat_data".
        Assert.True(PlayerPrefs.HasKey("stats_test_stat_data"));
    }

    [Fact]
    public void AnotherKeyLoadsItsOwnStatsAndScoringMeasuresProgressTowardTheBest()
    {
        // Stats saved under another key are loaded when that key is set.
        PlayerPrefs.SetString("stats_other_stat_data", "{\"bestScore\":20,\"lastScore\":0,\"totalScore\":20,\"totalPlayed\":1,\"totalTimespent\":0}");
        StatManager.SetKey("stats_test", true);
        StatManager.SetKey("stats_other", true);
        Assert.Equal(20, StatManager.GetBestScore());

        StatManager.Flush();
        StatManager.AddScore(5);
        // Progress is the score as a percentage of the best: 5 of 20 is 25; at 25 the score is the
        // new best, so 100.
        Assert.Equal(25, StatManager.GetBestScoreProgress());
        StatManager.AddScore(20);
        Assert.Equal(100, StatManager.GetBestScoreProgress());
        StatManager.Flush();
    }
}
