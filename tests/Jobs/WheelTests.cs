using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class WheelTests
{
    [Fact]
    public void TooFewRubiesShowsTheMessageThenAVideoAndASpinPayTheWonSlice()
    {
        using Game game = new Game(prefs: Game.Saved(rubies: 80));
        game.Run("click wheel", "wait 0.5");
        Assert.True(game.Visible("wheel_video"));
        bool Refused(string command) => game.Run(command, "show").Exists(l => l.StartsWith("playing:") && l.Contains("not_enough_currency"));
        Assert.True(Refused("click spin"));
        game.Do("wait 1");
        Assert.False(Refused("click spin"));
        game.Do("wait 1.5");
        Assert.True(Refused("click spin"));
        Assert.Equal("80", game.Text("wheel_rubies"));

        Assert.Contains("ad: AdMob reward video", game.Run("click wheel_video", "wait 1"));
        Assert.Equal("105", game.Text("wheel_rubies"));
        Assert.False(game.Visible("wheel_video"));

        Assert.Contains("analytics: Fortune_Wheel_Played", game.Run("click spin", "wait 0.5"));
        Assert.Equal("5", game.Text("wheel_rubies"));
        Assert.Null(game.Text("you_won"));
        game.Do("wait 10");
        List<string> screen = game.Show();
        Assert.Contains("text you_won: You Won", screen);
        int won = int.Parse(screen.Select(l => Regex.Match(l, @"^text (\d+): \+\1$")).Single(m => m.Success).Groups[1].Value);
        Assert.Equal((5 + won).ToString(), game.Text("wheel_rubies"));
        game.Run("click close_wheel", "wait 1");
        Assert.Equal((5 + won).ToString(), game.Text("rubies"));
    }
}
