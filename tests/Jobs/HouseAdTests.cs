/*
 * Runs the house-ad server as a child process on a fresh folder, points the game at it through
 * http_proxy, and writes games.json and images there before each launch. The first test launches
 * three times over the stages its comments name, with one data folder shared by the last two; the
 * second counts featured ads at round ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class HouseAdTests
{
    // The house-ad server's built dll in a child process, answering from its own folder.
    sealed class Server : IDisposable
    {
        readonly Process process;
        public readonly string Folder = Game.NewFolder();
        public readonly Dictionary<string, string> Proxy;

        public Server()
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(Game.Root("stubs/HouseAdServer/bin/{config}/net10.0/HouseAdServer.dll"));
            start.ArgumentList.Add("--folder");
            start.ArgumentList.Add(Folder);
            process = Process.Start(start);
            // The server's first line of output must end with its address, since the last
            // space-separated word becomes the proxy host; ReadLine blocks until that line is
            // written, so no Game starts before it.
            Proxy = new Dictionary<string, string> { ["http_proxy"] = "http://" + process.StandardOutput.ReadLine().Split(' ').Last() };
        }

        // games.json: each game's images are <id>.png and <id>_featured.png, made with the given sizes.
        public void Games(int frequency, params (string id, int epoch, int order, int priority, int size)[] games)
        {
            JsonArray list = new JsonArray();
            foreach (var g in games)
            {
                list.Add(new JsonObject { ["buildId"] = g.id, ["androidUrl"] = "https://store/" + g.id, ["moreImage"] = g.id + ".png", ["featuredImage"] = g.id + "_featured.png",
                    ["updatedEpoch"] = g.epoch, ["moreOrder"] = g.order, ["featurePriority"] = g.priority });
                // Both images are blank PNGs from the Texture2D stub, whose header carries the
                // given size, so the game's printed "image <id>: WxH" lines show which file it
                // used.
                foreach (string file in new[] { ".png", "_featured.png" })
                    File.WriteAllBytes(Path.Combine(Folder, g.id + file), new UnityEngine.Texture2D(g.size, g.size).EncodeToPNG());
            }
            // Rewriting games.json replaces the whole list from any earlier call.
            File.WriteAllText(Path.Combine(Folder, "games.json"), new JsonObject { ["games"] = list, ["featuredFrequency"] = frequency }.ToJsonString());
        }

        public void Dispose()
        {
            process.Kill();
            process.Dispose();
        }
    }

    /// <summary>
    /// The shown lines are joined with newlines so a check can end a string in "\n" and match the
    /// list line only when no name follows the last one.
    /// </summary>
    static string MoreGames(Game game)
    {
        game.Do("click more_games");
        return string.Join("\n", game.Show());
    }

    /// <summary>
    /// Starts a round, taps once and waits long enough for that round to end, returning what is on
    /// screen at the end.
    /// </summary>
    static List<string> EndRound(Game game)
    {
        game.Run("click play", "wait 0.5", "tap", "wait 4.5");
        return game.Show();
    }

    [Fact]
    public void MoreGamesListsThePreloadedGamesUntilTheServerAnswersThenItsGamesSortedWithImagesKeptWhileTheirEpochHolds()
    {
        // No games.json yet: the server answers a failure, so the preloaded games stay, ASC by moreOrder.
        using Server server = new Server();
        using (Game game = new Game(env: server.Proxy))
        {
            string screen = MoreGames(game);
            Assert.Contains("more_games, com.thecyravan.rolly, com.thecyravan.stacky\n", screen);
            Assert.Contains("image com.thecyravan.stacky: 256x256", screen);
            Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.thecyravan.rolly", game.Do("click com.thecyravan.rolly"));
        }

        // The server's games, images saved on disk; c.three has no moreOrder (v2) so is not listed.
        server.Games(50, ("a.one", 1, 2, 0, 10), ("b.two", 1, 1, 0, 20), ("c.three", 1, 0, 0, 30));
        string data = Game.NewFolder();
        using (Game game = new Game(env: server.Proxy, data: data))
        {
            string screen = MoreGames(game);
            // Ascending by moreOrder: b.two (1) before a.one (2).
            Assert.Contains("more_games, b.two, a.one\n", screen);
            Assert.Contains("image a.one: 10x10", screen);
            Assert.Contains("image b.two: 20x20", screen);
            Assert.Contains("open url: https://store/a.one", game.Do("click a.one"));
        }
        // The next launch reuses this data folder and must find this file.
        Assert.True(File.Exists(Path.Combine(data, "Pelravel", "HouseAd", "HouseAd", "DownloadedImages", "b.two.png")));

        // Next launch, over settings sorting DESC: a.one's epoch held (its image from disk), b.two's changed.
        server.Games(50, ("a.one", 1, 2, 0, 40), ("b.two", 2, 1, 0, 40));
        // A copy of HouseAd.asset with moreGameSortOrder changed from 0 to 1, given to the game
        // through UNITY_DATA_PATH alongside the proxy.
        string assets = Game.Assets("HouseAd.asset", text => text.Replace("\"moreGameSortOrder\": 0", "\"moreGameSortOrder\": 1"));
        using (Game game = new Game(env: new Dictionary<string, string>(server.Proxy) { ["UNITY_DATA_PATH"] = assets }, data: data))
        {
            string screen = MoreGames(game);
            Assert.Contains("more_games, a.one, b.two\n", screen);
            // Epoch 1 held, so a.one's 10x10 image comes from disk though the server now has a
            // 40x40 one; b.two's epoch went from 1 to 2, so its 40x40 image is fetched.
            Assert.Contains("image a.one: 10x10", screen);
            Assert.Contains("image b.two: 40x40", screen);
        }
    }

    [Fact]
    public void TheFeaturedAdShowsAtAGameEndAsOftenAsItsFrequencyByPriorityAndClosesFromItsButton()
    {
        // Preloaded, frequency 50: seed 1 shows it at the first end and not at the second.
        using (Game game = new Game(prefs: Game.Saved()))
        {
            Assert.Contains("image featured_image: 600x900", EndRound(game));
            game.Do("click featured_close");
            Assert.False(game.Visible("featured_image"));
            Assert.DoesNotContain("image featured_image: 600x900", EndRound(game));
        }

        // The server's frequency 100: seed 2, which 50 skips, shows at both ends, picked by priority.
        using Server server = new Server();
        server.Games(100, ("a.one", 1, 0, 1, 10), ("b.two", 1, 0, 3, 30));
        using (Game game = new Game(2, Game.Saved(), server.Proxy))
        {
            // b.two's priority 3 beats a.one's 1, so it shows first at 30x30; the next end shows
            // a.one at 10x10.
            Assert.Contains("image featured_image: 30x30", EndRound(game));
            game.Do("click featured_close");
            Assert.Contains("image featured_image: 10x10", EndRound(game));
        }
    }
}
