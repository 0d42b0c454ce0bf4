using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class WheelTests
{
    // The amount the "you won" panel shows.
    static int Won(List<string> screen)
    {
        // This matches a text element named by its own number that shows "+n". Single fails if
        // there is none or more than one.
        return int.Parse(screen.Select(l => Regex.Match(l, @"^text (\d+): \+\1$")).Single(m => m.Success).Groups[1].Value);
    }

    [Fact]
    public void TooFewRubiesShowsTheMessageThenAVideoAndASpinPayTheWonSlice()
    {
        using Game game = new Game(prefs: Game.Saved(rubies: 80));
        // 80 rubies is too few for a spin, which takes 100 (105 to 5 below), so the video button
        // shows.
        game.Run("click wheel", "wait 0.5");
        Assert.True(game.Visible("wheel_video"));
        // The command is followed by a show, and the result is true only if the
        // not_enough_currency sound is playing.
        bool Refused(string command) => game.Run(command, "show").Exists(l => l.StartsWith("playing:") && l.Contains("not_enough_currency"));
        Assert.True(Refused("click spin"));
        // One second after a refusal, another click plays no refusal. After 2.5 s in all it does
        // again.
        game.Do("wait 1");
        Assert.False(Refused("click spin"));
        game.Do("wait 1.5");
        Assert.True(Refused("click spin"));
        Assert.Equal("80", game.Text("wheel_rubies"));

        // A video closed before its end pays nothing; the button comes back.
        Assert.Contains("ad: AdMob reward video", game.Run("skip", "click wheel_video", "wait 1"));
        Assert.Equal("80", game.Text("wheel_rubies"));
        // A video watched to its end pays 25 (80 to 105) and hides the video button.
        Assert.Contains("ad: AdMob reward video", game.Run("click wheel_video", "wait 1"));
        Assert.Equal("105", game.Text("wheel_rubies"));
        Assert.False(game.Visible("wheel_video"));

        Assert.Contains("analytics: Fortune_Wheel_Played", game.Run("click spin", "wait 0.5"));
        // The spin takes 100 at once (105 to 5), and the win panel waits for the wheel to stop.
        Assert.Equal("5", game.Text("wheel_rubies"));
        Assert.Null(game.Text("you_won"));
        game.Do("wait 10");
        List<string> screen = game.Show();
        Assert.Contains("text you_won: You Won", screen);
        int won = Won(screen);
        // The won slice is added to the wheel's rubies and carried to the menu after closing.
        Assert.Equal((5 + won).ToString(), game.Text("wheel_rubies"));
        game.Run("click close_wheel", "wait 1");
        Assert.Equal((5 + won).ToString(), game.Text("rubies"));
    }

    // The scene turns slice i of { 20, 50, ... } by -45 i degrees, so the one under the needle is
    // the nearest multiple of 45 to the wheel's rotation. Seeds 3, 5, 7 and 14 stop nearer a slice
    // than its neighbour that passed the needle last. The wheel's sounds play with sound on (seed 11
    // starts muted).
    [Fact]
    public void ASpinPaysTheSliceUnderTheNeedleWithItsSoundsWhileSoundIsOn()
    {
        int[] slices = { 20, 50, 80, 100, 120, 150, 200, 250 };
        foreach (int seed in new[] { 3, 5, 7, 11, 14 })
        {
            // sound_mode 1 is the off state the settings toggle saves.
            bool muted = seed == 11;
            using Game game = new Game(seed, muted ? Game.Saved(0, 0, 100, ("sound_mode", 1)) : Game.Saved(rubies: 100));
            game.Run("click wheel", "wait 0.5", "click spin");
            HashSet<string> sounds = new HashSet<string>();
            List<string> screen = game.Show();
            // This polls in 0.1 s steps for up to 15 s until the win panel shows, gathering every
            // sound heard on the way.
            for (int i = 0; i < 150 && !screen.Contains("text you_won: You Won"); i++)
            {
                screen = game.Run("wait 0.1", "show");
                // "playing: " is 9 characters, and several sounds on one line are joined by ", ".
                sounds.UnionWith(screen.Where(l => l.StartsWith("playing: ")).SelectMany(l => l.Substring(9).Split(", ")));
            }
            // The invariant culture parses the angle's decimal point the same in every locale.
            float angle = float.Parse(screen.Single(l => l.StartsWith("wheel: ")).Substring(7), System.Globalization.CultureInfo.InvariantCulture);
            int won = Won(screen);
            // For example, angle 92 gives Round(2.04) = 2, so 80. Angle 350 gives Round(7.78) = 8,
            // and 8 % 8 = 0, so 20.
            Assert.Equal(slices[(int)System.Math.Round(angle / 45f) % 8], won);
            string[] wheel = { "spin_running", "spin_tick", "spin_stop", "you_win" };
            // Muted, none of the four wheel sounds plays. With sound on, all four must.
            if (muted) Assert.Empty(sounds.Intersect(wheel));
            else Assert.Equal(wheel, wheel.Intersect(sounds));
        }
    }
}
