/*
 * Plays whole rounds through the Game harness, built from a seed and saved prefs. Each test starts
 * a round, jumps toward the next platform and advances time with commands such as "wait". It then
 * checks the text lines that Show returns, or HUD text fetched by name. Round builds the harness
 * and calls StartRound, so every test begins on the first platform with the round running. Line
 * picks a screen line by prefix, and Game.Numbers reads positions out of such lines, so every
 * check works on the screen dump.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// A round from the first tap to game over, through the example. Seeds pick the platforms: with
// seed 1 the second platform holds a ruby, 2 a wing, 3 a spring, 4 an enemy, 23 a spike, 27 a
// shield and an enemy.
public class RoundTests
{
    /// <summary>
    /// Null prefs fall back to Game.Saved() with its defaults, so a test passes prefs only when it
    /// needs a particular best score or play count.
    /// </summary>
    static Game Round(int seed, JsonObject prefs = null)
    {
        Game game = new Game(seed, prefs ?? Game.Saved());
        game.StartRound();
        return game;
    }

    /// <summary>
    /// Returns null when no line starts with the prefix. The colon in prefixes such as "platform
    /// 1:" keeps them from matching "platform 12:".
    /// </summary>
    static string Line(List<string> screen, string start)
    {
        return screen.FirstOrDefault(l => l.StartsWith(start));
    }

    [Fact]
    public void TapStartsTheRoundAndALandingScoresAndSetsThatPlatformMoving()
    {
        using Game game = Round(8);
        List<string> screen = game.Show();
        // Before any jump the first platform already moves and the second does not; the landing
        // below is what sets platform 2 moving.
        Assert.Contains(" moving", Line(screen, "platform 1:"));
        Assert.DoesNotContain(" moving", Line(screen, "platform 2:"));

        game.JumpToNext();
        // 0.2 s after the tap the player is still mid-jump; one more second later it has landed,
        // which scores one point.
        game.Run("tap", "wait 0.2");
        Assert.Contains("in the air", Line(game.Show(), "player:"));
        game.Do("wait 1");
        screen = game.Show();
        Assert.Equal("1", game.Text("hud_score"));
        Assert.Contains("on platform 2", Line(screen, "player:"));
        Assert.Contains(" moving", Line(screen, "platform 2:"));
    }

    [Fact]
    public void PlatformsThatReachABoundaryAreRecycledAbove()
    {
        using Game game = Round(3);
        // Seed 3 has a spring on platform 2, so the player climbs high enough that within three
        // seconds platform 1 has been recycled.
        game.JumpToNext(0f);
        game.Do("wait 3");
        // Each platform line reads "platform N: ...", so splitting on space and colon leaves N at
        // index 1.
        int[] numbers = game.Show().Where(l => l.StartsWith("platform ")).Select(l => int.Parse(l.Split(' ', ':')[1])).ToArray();
        Assert.DoesNotContain(1, numbers);
        Assert.Contains(12, numbers);
        // The recycled platform numbered 12 has a second coordinate above 14, above the platforms
        // it joined.
        Assert.True(Game.Numbers(Line(game.Show(), "platform 12:"))[1] > 14f);
    }

    [Fact]
    public void PickupsPayOnTheWay()
    {
        // Each pickup case uses the seed the class comment gives it and checks one HUD counter.
        // The ruby adds one ruby, the spring lifts the score to 4 within 0.6 s, and the wing lifts
        // it to 6 within 0.5 s.
        using (Game ruby = Round(1))
        {
            ruby.JumpToNext(0f);
            ruby.Do("wait 1");
            Assert.Equal("1", ruby.Text("hud_rubies"));
        }
        using (Game spring = Round(3))
        {
            spring.JumpToNext(0f);
            spring.Do("wait 0.6");
            Assert.Equal("4", spring.Text("hud_score"));
        }
        using (Game wing = Round(2))
        {
            wing.JumpToNext(0f);
            wing.Do("wait 0.5");
            Assert.Equal("6", wing.Text("hud_score"));
        }
        using (Game shield = Round(27))
        {
            // With the shield, the enemy on platform 2 is knocked down and does not end the round,
            // so the player stays standing there.
            shield.JumpToNext(-0.3f);
            List<string> screen = shield.WaitFor("platform 2:", "fallen enemy", 2f);
            Assert.Contains("char0 on platform 2", Line(screen, "player:"));
        }
    }

    [Fact]
    public void SpikesEnemiesFallsSkewedLandingsAndTheBoundaryEndTheRound()
    {
        (int seed, bool jump, float? offset, string dead)[] deaths =
        {
            (23, true, -0.7f, "destroyed on platform 2"),
            (4, true, null, "destroyed on platform 2"),
            (1, true, -5.5f, "destroyed in the air"),
            (1, true, -0.86f, "char0 on platform 2"),
            (1, false, null, "destroyed on platform 1"),
        };
        // The five cases cover, in order, a spike, an enemy, a jump far off target that dies in
        // the air, a skewed landing, and a player who never jumps and is destroyed on platform 1.
        // Null as the offset leaves JumpToNext at its default.
        foreach ((int seed, bool jump, float? offset, string dead) in deaths)
            using (Game game = Round(seed))
            {
                if (jump) game.JumpToNext(offset);
                game.Do("wait 0.7");
                game.WaitFor("player:", dead);
                // The HUD still shows right after the death; 1.1 s later it is gone, so the round
                // has ended.
                Assert.NotNull(game.Text("hud_score"));
                game.Do("wait 1.1");
                Assert.Null(game.Text("hud_score"));
            }
    }

    [Fact]
    public void ASecondAfterADeathTheMenuShowsTheScoreAndBest()
    {
        using Game game = Round(1, Game.Saved(best: 5, played: 1));
        // The first jump lands for a score of 1. The second, with a large offset, misses, and 1.4
        // s later the HUD still reads 1.
        game.JumpToNext();
        game.Do("wait 1");
        game.JumpToNext(-5.5f);
        game.Do("wait 1.4");
        Assert.Equal("1", game.Text("hud_score"));
        // One more second later the menu replaces the HUD. It shows this round's 1 and keeps the
        // saved best of 5, since 1 is lower.
        game.Do("wait 1");
        List<string> menu = game.Show();
        Assert.Contains("text score: Score / 1", menu);
        Assert.Contains("text best: Best / 5", menu);
        Assert.DoesNotContain("text hud_score: 1", menu);
    }

    [Fact]
    public void ANewBestIsCelebratedOnTheMenu()
    {
        using Game game = Round(1);
        // A fresh save has best 0, so this round's single point becomes the new best, and the menu
        // shows the celebration text and plays its sound.
        game.JumpToNext();
        game.Do("wait 5");
        List<string> menu = game.Show();
        Assert.Contains("text best: Best / 1", menu);
        Assert.Contains("text celebration: Best / Score", menu);
        Assert.Contains("celebration", Line(menu, "playing:"));

        // The next round has no jump, so with seed 1 it ends on platform 1 with no new best, and
        // the celebration text is gone.
        game.Run("click play", "wait 0.5", "tap", "wait 4.5");
        Assert.DoesNotContain("text celebration: Best / Score", game.Show());
    }

    [Fact]
    public void BackOrTheBackgroundPausesTheRoundUntilResume()
    {
        using Game game = Round(1);
        foreach (string pause in new[] { "back", "background" })
        {
            // Both pause sources are followed by "foreground", so the app is back before the
            // check, and the Resume modal has to show either way.
            game.Run(pause, "foreground", "wait 0.5");
            List<string> paused = game.Show();
            Assert.Contains("modal: Resume", paused);
            // While paused, platform 1 keeps its x over half a second; after the positive button
            // its x changes again, so movement has resumed.
            float x = Game.Numbers(Line(paused, "platform 1:"))[0];
            game.Do("wait 0.5");
            Assert.Equal(x, Game.Numbers(Line(game.Show(), "platform 1:"))[0]);
            game.Run("click positive", "wait 0.2");
            Assert.DoesNotContain(game.Show(), l => l.StartsWith("modal:"));
            Assert.NotEqual(x, Game.Numbers(Line(game.Show(), "platform 1:"))[0]);
        }
    }

    [Fact]
    public void BackAtTheMenuAsksToQuit()
    {
        using Game game = new Game(1, Game.Saved());
        game.Run("back", "wait 0.3");
        List<string> screen = game.Show();
        Assert.Contains("modal: Exit", screen);
        Assert.DoesNotContain(screen, l => l.Contains("revive_icon"));
        game.Run("click negative", "wait 0.3", "back", "wait 0.3");
        Assert.Equal("Do you want to quit the game?", game.Text("modal_body"));
        game.Do("click positive");
        Assert.True(game.Exited());
    }

    [Fact]
    public void StatsAreSavedOnPauseAndQuitAndLoadedAtTheNextStart()
    {
        // Declared outside the first using block so the second harness can load the save folder
        // after the first is disposed.
        string data;
        using (Game game = Round(1))
        {
            game.JumpToNext();
            game.Do("wait 5");
            // Going to the background saves the stats, so bestScore is already 1 before any quit.
            game.Do("background");
            Assert.Equal(1, game.Stats()["bestScore"].GetValue<int>());
            game.Run("foreground", "click play", "wait 0.5", "tap", "wait 4.5");
            // Disposing ends the second round's session, and the stats read afterwards show two
            // games played and at least 4 s spent across the two rounds.
            game.Dispose();
            Assert.Equal(2, game.Stats()["totalPlayed"].GetValue<int>());
            Assert.True(game.Stats()["totalTimespent"].GetValue<long>() >= 4);
            data = game.Data;
        }
        using Game next = new Game(1, data: data);
        Assert.Equal("Best / 1", next.Text("best"));
    }

    [Fact]
    public void TheCameraFollowsAndTheSceneryMoves()
    {
        using Game game = Round(2);
        List<string> before = game.Show();
        game.JumpToNext(0f);
        // Seed 2 has a wing on platform 2, which lifts the camera above 10 within 2.5 s. Every
        // scenery line changes.
        game.Do("wait 2.5");
        List<string> after = game.Show();
        Assert.True(Game.Numbers(Line(after, "camera:"))[1] > 10f);
        foreach (string part in new[] { "car:", "airplane:", "trees:", "parallax:" })
            Assert.NotEqual(Line(before, part), Line(after, part));
        Assert.Equal("backgrounds: 0.00, 12.00, 24.00", Line(before, "backgrounds:"));
        // The three backgrounds each move up by 12 and keep their 12-unit spacing: 0, 12, 24
        // becomes 12, 24, 36.
        Assert.Equal("backgrounds: 12.00, 24.00, 36.00", Line(after, "backgrounds:"));
    }

    // Seed 8 climbs far enough for the airplane to end a crossing at the screen's edge.
    [Fact]
    public void TheAirplaneCrossesAgainInTheNextRound()
    {
        using Game game = Round(8);
        // Takes the airplane's absolute x, so a crossing in either direction counts once it
        // reaches 7.
        float Across() => System.Math.Abs(Game.Numbers(Line(game.Show(), "airplane:"))[0]);
        // At most 12 jumps, each made only once the player stands on a platform; the loop stops
        // early when the airplane reaches 7.
        for (int jump = 0; jump < 12 && Across() < 7f; jump++)
        {
            game.WaitFor("player:", "on platform");
            game.JumpToNext();
            game.Do("wait 0.5");
        }
        Assert.True(Across() >= 7f);
        // Six seconds are left for the round to end before a new one starts. One second after its
        // first jump the airplane line differs, so the airplane is moving again.
        game.Do("wait 6");
        game.StartRound();
        game.JumpToNext();
        string before = Line(game.Show(), "airplane:");
        game.Do("wait 1");
        Assert.NotEqual(before, Line(game.Show(), "airplane:"));
    }
}
