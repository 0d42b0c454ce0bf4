/*
 * Each helper-built game uses seed 6, saved prefs and the lowered thresholds below, so a round of
 * one tap and a few seconds reaches the end screen with offers eligible; End plays such a round
 * and returns the lines printed meanwhile. The tests step through the interstitial, the rate
 * modal, both revive paths and the reward videos, checking printed ad and analytics lines and
 * on-screen texts.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The offers at a game end (SchemeManager.Execute from MenuUi.DidGameEnd), and the ads. The game's
// AdManager.asset asks for a score of 10 for a periodic revive, 30 for an expert one and 30 s of play
// for an interstitial; these tests read it with 1, 1 and 5, so that short rounds earn them.
public class OffersTests
{
    /// <summary>
    /// Built once for all tests; each Replace must match the asset's exact text, and if one stops
    /// matching, the tests run with the asset's own threshold without any error.
    /// </summary>
    static readonly string assets = Game.Assets("AdManager.asset", text => text.Replace("\"periodicReviveMinScore\": 10", "\"periodicReviveMinScore\": 1")
        .Replace("\"expertReviveMinScore\": 30", "\"expertReviveMinScore\": 1").Replace("\"interstitialGamplayElapsedThreshold\": 30", "\"interstitialGamplayElapsedThreshold\": 5"));

    /// <summary>
    /// By default both no_interrupt and first_interstitial are stored as 1; turning either off
    /// leaves that pref out.
    /// </summary>
    static Game Offers(int rubies = 0, int played = 5, bool interrupt = true, bool firstServed = true)
    {
        List<(string, object)> prefs = new List<(string, object)>();
        if (interrupt) prefs.Add(("no_interrupt", 1));
        if (firstServed) prefs.Add(("first_interstitial", 1));
        return new Game(6, Game.Saved(1, played, rubies, prefs.ToArray()), new Dictionary<string, string> { ["UNITY_DATA_PATH"] = assets });
    }

    // A round that ends with a score of 1 (a landing), or 0 (carried into the boundary).
    static List<string> End(Game game, bool land, bool revive = false)
    {
        // After a revive the round goes on, so the game is not started again with a click.
        List<string> printed = game.Run(revive ? "wait 0.1" : "click play", "wait 0.5", "tap", "wait 0.1");
        if (land) game.JumpToNext(1f);
        printed.AddRange(game.Run("wait 5"));
        return printed;
    }

    [Fact]
    public void InterstitialsWaitForTheNoInterruptTimeThenComeFirstAndByGamesAndTime()
    {
        // Without no_interrupt the first end has no interstitial.
        using (Game fresh = Offers(interrupt: false, firstServed: false))
            Assert.DoesNotContain(End(fresh, false), l => l.StartsWith("ad:") && l.Contains("interstitial"));

        using Game game = Offers(firstServed: false);
        // First end: an interstitial; second: none; the third and fourth together show at least
        // one.
        Assert.Contains("ad: AppLovin interstitial", End(game, false));
        Assert.DoesNotContain("ad: AppLovin interstitial", End(game, false));
        Assert.Contains("ad: AppLovin interstitial", End(game, false).Concat(End(game, false)));
    }

    [Fact]
    public void TheRateModalComesEveryThirtyGamesAndOpensTheRateLink()
    {
        using Game game = Offers(played: 29);
        // 29 saved games plus this one make the thirtieth.
        End(game, false);
        Assert.Contains("modal: Rate", game.Show());
        List<string> printed = game.Run("click positive", "wait 0.5");
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.thecyravan.boowee", printed);
        Assert.Contains("analytics: Rated", printed);
    }

    [Fact]
    public void AnExpertReviveByRubiesPlaysOnWithTheScoreAndTakesItsRubiesAtTheNextEnd()
    {
        using Game game = Offers(rubies: 40);
        End(game, true);
        Assert.Contains("modal: Resume the game?", game.Show());
        Assert.Contains("image coin_revive_icon: coin", game.Show());
        game.Run("click positive", "wait 0.5");
        Assert.Equal("1", game.Text("hud_score"));
        Assert.Equal("40", game.Text("hud_rubies"));
        End(game, false, true);
        Assert.Equal("Score / 1", game.Text("score"));
        // 40 less the revive's 25 leaves 15; the score of 1 from before the revive is the final
        // one, and no second revive is offered.
        Assert.Equal("15", game.Text("rubies"));
        Assert.DoesNotContain("modal: Resume the game?", game.Show());
    }

    [Fact]
    public void AnExpertReviveByVideoTimesOutIntoThePeriodicReviveButtonWhoseRevivePlaysTheVideoAtTheNextEnd()
    {
        using Game game = Offers();
        End(game, true);
        Assert.Contains("image video_revive_icon: video", game.Show());
        // 3.5 s lets the expert offer lapse, leaving the revive button.
        game.Do("wait 3.5");
        Assert.DoesNotContain(game.Show(), l => l.StartsWith("modal:"));
        Assert.True(game.Visible("revive"));
        Assert.Contains("image revive_video: video", game.Show());

        game.Do("click revive");
        Assert.Contains("analytics: Periodic_Revival_Took_By_Video", game.Output);
        Assert.Equal("1", game.Text("hud_score"));
        Assert.Contains("ad: AdMob reward video", End(game, false, true));
    }

    [Fact]
    public void RewardVideosPayTheVideoGiftAndBuyTheShopsClickedCharacter()
    {
        using Game game = new Game(1, Game.Saved(rubies: 10, more: ("periodic_free_gift", System.DateTime.Now.Ticks.ToString())));
        game.Run("wait 1", "click settings", "wait 0.5", "click close_settings", "wait 0.5");
        Assert.Contains("ad: AdMob reward video", game.Run("click video_gift", "wait 1"));
        // 10 plus the video gift's 25.
        Assert.Equal("35", game.Text("rubies"));

        game.Run("click shop", "wait 0.5", "click char3", "wait 0.5", "click char4", "wait 0.5");
        // Still 10 after opening char3 and char4, so neither click spent rubies.
        Assert.Equal("10", game.Text("shop_rubies"));
        Assert.Contains("image char4_selection: item_locked", game.Show());
        // A video closed before its end buys nothing; the next one does.
        Assert.Contains("ad: AdMob reward video", game.Run("skip", "click video_purchase", "wait 0.5"));
        Assert.Contains("image char4_selection: item_locked", game.Show());
        Assert.Contains("ad: AdMob reward video", game.Run("click video_purchase", "wait 0.5"));
        Assert.Equal("10", game.Text("shop_rubies"));
        Assert.Contains("image char4_selection: item_selected", game.Show());

        using Game skipped = new Game(1, Game.Saved(rubies: 10, more: ("periodic_free_gift", System.DateTime.Now.Ticks.ToString())));
        skipped.Run("wait 1", "click settings", "wait 0.5", "click close_settings", "wait 0.5", "skip", "click video_gift", "wait 1");
        // A skipped gift video pays nothing: rubies stay at 10.
        Assert.Equal("10", skipped.Text("rubies"));
    }
}
