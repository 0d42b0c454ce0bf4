/*
 * Checks the first screens after launch: a menu filled from saved prefs with music and a banner
 * ad, and, on a fresh save, the tutorial that comes before the first round.
 */
using System.Collections.Generic;
using Xunit;

public class StartTests
{
    [Fact]
    public void LaunchShowsTheMenuWithTheSavedBestAndRubiesWhileTheMusicPlays()
    {
        using Game game = new Game(prefs: Game.Saved(best: 12, played: 3, rubies: 40));
        List<string> screen = game.Show();
        Assert.Contains("text best: Best / 12", screen);
        Assert.Contains("text score: Score / 0", screen);
        Assert.Contains("text rubies: 40", screen);
        Assert.Contains("playing: background_music", screen);
        Assert.True(game.Visible("play"));
        // A click on a name with no active element is reported and nothing else happens.
        Assert.Contains("no active element: nothing", game.Do("click nothing"));
        game.Do("wait 1");
        // The banner line is checked after a one-second wait.
        Assert.Contains("ad: AdMob banner", game.Output);
    }

    [Fact]
    public void TheFirstPlayOpensTheTutorialAndTheNextOneTheRoundWithItsHud()
    {
        using Game game = new Game();
        game.Run("click play", "wait 1");
        List<string> tutorial = game.Show();
        Assert.Contains("text tutorial_title: Tutorial", tutorial);
        Assert.DoesNotContain("text hud_score: 0", tutorial);

        game.Run("click play", "wait 1");
        List<string> round = game.Show();
        Assert.Contains("text hud_score: 0", round);
        Assert.Contains("text hud_best: 0", round);
        Assert.Contains("text hud_rubies: 0", round);
        Assert.Contains("text tap_to_start: Tap to start", round);
    }
}
