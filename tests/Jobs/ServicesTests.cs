/*
 * Checks the game's calls to outside services: sign-in, achievements and leaderboards, Facebook,
 * analytics, rating and sharing. It reads these from the lines the harness records in Output or
 * returns from Run, and from saved prefs read through Pref. Most results are compared as exact
 * sequences, so both the order and the number of reported lines matter.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ServicesTests
{
    /// <summary>
    /// Saved prefs map each key to an object keyed by value type; this reads the "int" entry and
    /// casts it, so a missing key or a non-int entry makes the call throw.
    /// </summary>
    static int Pref(Game game, string key)
    {
        return (int)game.SavedPrefs()[key]["int"];
    }

    [Fact]
    public void GameServicesSignInReportTheFirstLandingAndTheScoreShowBoardsOrTheNetworkModalWhenOffline()
    {
        using (Game game = new Game(prefs: Game.Saved()))
        {
            Assert.Contains("sign-in: signed in", game.Output);
            // After a successful sign-in auto_auth is 0; the offline case below leaves it at 1.
            Assert.Equal(0, Pref(game, "auto_auth"));
            game.StartRound();
            game.JumpToNext();
            game.Run("wait 6");
            // One landing reports exactly two things: the first-jump achievement at 100, then the
            // score of 1.
            Assert.Equal(new[] { "achievement reported: CgkIboowee_achievement_first_jump 100", "score reported: CgkIboowee_leaderboard_best 1" },
                game.Output.Where(l => l.Contains(" reported: ")));
            // Run returns the lines its commands produced, here the board screen and then the
            // achievements screen, in click order.
            Assert.Equal(new[] { "leaderboard shown", "achievements shown" }, game.Run("click settings", "wait 1", "click leaderboard", "wait 0.5", "click achievements", "wait 0.5"));
        }
        // With DEVICE_OFFLINE set, sign-in fails, and the leaderboard button shows the "Oops!"
        // modal and no board.
        using (Game offline = new Game(prefs: Game.Saved(), env: new Dictionary<string, string> { ["DEVICE_OFFLINE"] = "1" }))
        {
            Assert.Contains("sign-in: failed", offline.Output);
            Assert.Equal(1, Pref(offline, "auto_auth"));
            Assert.DoesNotContain("leaderboard shown", offline.Run("click settings", "wait 1", "click leaderboard", "wait 0.5"));
            Assert.Contains("modal: Oops!", offline.Show());
        }
    }

    [Fact]
    public void FacebookSharesFromTheWowModalThenTheLoggedInPlayerPostsTheBestAtEachGameEnd()
    {
        using Game game = new Game(prefs: Game.Saved(best: 40, played: 1));
        game.StartRound();
        // A round without a jump ends with nothing sent to Facebook, and the menu offers the Share
        // modal.
        Assert.DoesNotContain(game.Run("wait 4"), l => l.StartsWith("facebook:"));
        Assert.Contains("modal: Share", game.Show());
        Assert.Equal(new[] { "facebook: login publish_actions", "facebook: share https://play.google.com/store/apps/details?id=com.thecyravan.boowee | Boowee | I just managed a score of 40! Can you beat it?" },
            game.Run("click fb", "wait 1"));
        game.StartRound();
        // Once logged in, the next game end posts the best score directly, and the Share modal no
        // longer appears.
        Assert.Contains("facebook: POST /me/scores score=40", game.Run("wait 4"));
        Assert.DoesNotContain("modal: Share", game.Show());
    }

    [Fact]
    public void AnalyticsLogsTheWheelSpinAndItsWinOnceWhenTheRubiesRunOut()
    {
        using Game game = new Game(prefs: Game.Saved(rubies: 100));
        // A spin costs 100 rubies, so the second spin click is refused, and analytics logs one
        // play and one win; the 80 comes from the default seed.
        List<string> lines = game.Run("click wheel", "wait 1", "click spin", "click spin", "wait 10");
        Assert.Equal(new[] { "analytics: Fortune_Wheel_Played", "analytics: Fortune_Wheel_Won 80" }, lines.Where(l => l.StartsWith("analytics:")));
    }

    [Fact]
    public void SettingsToggleSoundForMusicAndPlayerRateOnceShareTheBestAndCloseOnBack()
    {
        using Game game = new Game(prefs: Game.Saved(best: 7, played: 1));
        // Turning sound off stores sound_mode 1 and leaves nothing playing; turning it on again
        // restarts the background music.
        game.Run("click settings", "wait 1", "click sound", "wait 0.5");
        List<string> off = game.Show();
        Assert.Contains("image sound: sound_off", off);
        Assert.DoesNotContain(off, l => l.StartsWith("playing:"));
        Assert.Equal(1, Pref(game, "sound_mode"));
        game.Run("click sound", "wait 0.5");
        Assert.Contains("playing: background_music", game.Show());
        // Two clicks on rate give one Rated event and one store page.
        Assert.Equal(new[] { "analytics: Rated", "open url: https://play.google.com/store/apps/details?id=com.thecyravan.boowee" }, game.Run("click rate", "click rate", "wait 0.5"));
        // Sharing asks for the storage permission first, then logs Score_Shared and shares the
        // best of 7 with a 720x1280 screenshot.
        Assert.Equal(new[] { "permission asked: android.permission.WRITE_EXTERNAL_STORAGE", "analytics: Score_Shared", "share: Boowee | I just managed a score of 7! Can you beat it? | image 720x1280" },
            game.Run("click share", "wait 1"));
        Assert.False(game.Visible("close_settings"));
        // Back, pressed with settings open, closes them, as the close button would.
        game.Run("click settings", "wait 1", "click sound", "back", "wait 1");
        Assert.False(game.Visible("close_settings"));
        // Sound is still off from the earlier toggle, so even a tapped round plays nothing.
        game.Run("click play", "wait 0.5", "tap", "wait 0.1", "tap", "wait 0.05");
        Assert.DoesNotContain(game.Show(), l => l.StartsWith("playing:"));
    }

    [Fact]
    public void StatsShowTheSavedStatsAndShareTheScreenAskingThePermissionOnce()
    {
        using Game game = new Game(prefs: Game.Prefs(("first_tutorial", 1), ("level1_stat_data", "{\"bestScore\":12,\"lastScore\":3,\"totalScore\":50,\"totalPlayed\":4,\"totalTimespent\":3725}")));
        game.Run("click settings", "wait 1", "click stats", "wait 1");
        List<string> stats = game.Show();
        Assert.Contains("text stats_best: Best Score / 12", stats);
        Assert.Contains("text stats_games: Games Played / 4", stats);
        Assert.Contains("text stats_total: Total Score / 50", stats);
        Assert.Contains("text stats_average: Average / 12", stats);
        Assert.Contains("text stats_time: Time Spent / 1h 2m 5s ", stats);
        string shared = "share: Boowee | I just managed a score of 12! Can you beat it? | image 720x1280";
        // Two quick clicks give one permission request and one share. The later share below skips
        // the permission, so it is asked only once.
        Assert.Equal(new[] { "permission asked: android.permission.WRITE_EXTERNAL_STORAGE", "analytics: Score_Shared", shared }, game.Run("click share_screen", "click share_screen", "wait 1"));
        Assert.Equal(new[] { "analytics: Score_Shared", shared }, game.Run("click share_screen", "wait 1", "click close_stats", "wait 1"));
        Assert.False(game.Visible("share_screen"));
    }
}
