/*
 * Checks that picking Turkish in the language screen changes texts and selection images, fills the
 * best score into the share sentence, and is kept by a later launch over the same data folder;
 * then that an English CSV with CRLF line endings loads the same.
 */
using System.Collections.Generic;
using Xunit;

public class LanguageTests
{
    [Fact]
    public void ChoosingTurkishTranslatesSelectsFillsPlaceholdersAndLastsToTheNextStart()
    {
        string data;
        using (Game game = new Game(prefs: Game.Saved(best: 7, played: 1)))
        {
            // Kept so the next Game starts from this game's saved data.
            data = game.Data;
            game.Run("click settings", "wait 1", "click language", "wait 1", "click english", "wait 0.5");
            List<string> english = game.Show();
            Assert.Contains("text language_title: Language", english);
            Assert.Contains("image english: language_selected", english);
            Assert.Contains("image turkish: language_unselected", english);

            game.Run("click turkish", "wait 0.5");
            List<string> turkish = game.Show();
            Assert.Contains("text language_title: Dil", turkish);
            Assert.Contains("image english: language_unselected", turkish);
            Assert.Contains("image turkish: language_selected", turkish);

            // The saved best of 7 fills the placeholder in the Turkish share text.
            Assert.Contains("share: Boowee | 7 puan yaptım! Sen geçebilir misin? | image 720x1280",
                game.Run("click close_language", "wait 1", "click stats", "wait 1", "click share_screen", "wait 1"));
            game.Run("click close_stats", "wait 1", "click close_settings", "wait 1", "click play", "wait 1");
            Assert.Equal("Başlamak için dokun", game.Text("tap_to_start"));
        }
        using Game next = new Game(data: data);
        // No language is chosen here, so the Turkish label proves the choice was saved.
        Assert.Equal("Skor / 0", next.Text("score"));

        // A CSV with CRLF line endings reads the same.
        string crlf = Game.Assets("Csv/english.csv", text => text.Replace("\n", "\r\n"));
        using Game windows = new Game(env: new Dictionary<string, string> { ["UNITY_DATA_PATH"] = crlf });
        Assert.Equal("Score / 0", windows.Text("score"));
    }
}
