using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

// The built start (example/) in a child process with its own data folder: commands in, screen out.
public sealed class Game : IDisposable
{
    readonly Process process;
    public readonly string Data;
    public readonly List<string> Output = new List<string>();

    public Game(int seed = 1, JsonObject prefs = null, Dictionary<string, string> env = null, string data = null)
    {
        Data = data ?? NewFolder();
        if (prefs != null) File.WriteAllText(Path.Combine(Data, "PlayerPrefs.json"), prefs.ToJsonString());
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        start.ArgumentList.Add(ExamplePath());
        start.ArgumentList.Add("--seed");
        start.ArgumentList.Add(seed.ToString());
        start.Environment["UNITY_PERSISTENT_DATA_PATH"] = Data;
        if (env != null)
            foreach (KeyValuePair<string, string> pair in env) start.Environment[pair.Key] = pair.Value;
        process = Process.Start(start);
        Do("wait 0");
    }

    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "program-game-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    // A path in this checkout; `{config}` is the build configuration the tests run in.
    public static string Root(string path)
    {
        DirectoryInfo root = new DirectoryInfo(AppContext.BaseDirectory);
        string config = root.Parent.Name;
        while (!File.Exists(Path.Combine(root.FullName, "Program.sln"))) root = root.Parent;
        return Path.Combine(root.FullName, path.Replace("{config}", config));
    }

    static string ExamplePath()
    {
        return Root("example/bin/{config}/net10.0/Example.dll");
    }

    // The game's Assets (for UNITY_DATA_PATH) with one Resources file read otherwise: test data.
    public static string Assets(string resource, Func<string, string> edit)
    {
        string assets = NewFolder(), folder = Path.Combine(assets, "0", "Resources"), source = Root("src/Assets");
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, resource)));
        string file = Directory.GetFiles(source, Path.GetFileName(resource), SearchOption.AllDirectories).First(f => f.Contains("Resources"));
        File.WriteAllText(Path.Combine(folder, resource), edit(File.ReadAllText(file)));
        foreach (string dir in Directory.GetDirectories(source))
            Directory.CreateSymbolicLink(Path.Combine(assets, Path.GetFileName(dir)), dir);
        return assets;
    }

    // PlayerPrefs as the game keeps them: ints and strings.
    public static JsonObject Prefs(params (string key, object value)[] entries)
    {
        JsonObject prefs = new JsonObject();
        foreach ((string key, object value) in entries)
            prefs[key] = value is int i ? new JsonObject { ["int"] = i } : new JsonObject { ["string"] = value.ToString() };
        return prefs;
    }

    // Saved stats of the game's one level, with the first tutorial already seen.
    public static JsonObject Saved(int best = 0, int played = 0, int rubies = 0, params (string key, object value)[] more)
    {
        string stats = "{\"bestScore\":" + best + ",\"lastScore\":0,\"totalScore\":" + best * played + ",\"totalPlayed\":" + played + ",\"totalTimespent\":0}";
        return Prefs(new[] { ("first_tutorial", (object)1), ("level1_stat_data", stats), ("soomla_balance_currency_ruby", rubies) }.Concat(more).ToArray());
    }

    // Runs one command and returns what it printed.
    public List<string> Do(string command)
    {
        process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine("wait 0");
        process.StandardInput.Flush();
        List<string> lines = new List<string>();
        bool echoed = command == "wait 0";
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null)
        {
            Output.Add(line);
            if (!echoed && line == "> " + command) echoed = true;
            else if (echoed && line == "> wait 0") break;
            else lines.Add(line);
        }
        return lines;
    }

    public bool Exited()
    {
        return process.WaitForExit(10000);
    }

    // PlayerPrefs as the game saved them.
    public JsonNode SavedPrefs()
    {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(Data, "PlayerPrefs.json")));
    }

    // The saved stats of the game's level.
    public JsonNode Stats()
    {
        return JsonNode.Parse(SavedPrefs()["level1_stat_data"]["string"].GetValue<string>());
    }

    public List<string> Run(params string[] commands)
    {
        return commands.SelectMany(Do).ToList();
    }

    public List<string> Show()
    {
        return Do("show");
    }

    public string Text(string name)
    {
        string prefix = "text " + name + ": ";
        string line = Show().FirstOrDefault(l => l.StartsWith(prefix));
        return line == null ? null : line.Substring(prefix.Length);
    }

    public bool Visible(string button)
    {
        string line = Show().First(l => l.StartsWith("buttons:"));
        return line.Substring(8).Split(',').Select(b => b.Trim()).Contains(button);
    }

    public static float[] Numbers(string line)
    {
        return Regex.Matches(line, @"-?\d+\.\d+").Select(m => float.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
    }

    // Opens the game: the tutorial was seen, so play goes straight to a round; a tap starts it.
    public void StartRound()
    {
        Run("click play", "wait 0.5", "tap", "wait 0.1");
    }

    // Waits on the moving platform, then jumps to land on the next one at `offset` from its centre
    // toward the side the player comes from; by default where both rays find it and the rise clears
    // its near edge. A jump covers 4 units across, 1.2 of them while rising past the platform's top
    // (`below`: 0.7, where a rise meets it from underneath).
    public void JumpToNext(float? offset = null, bool below = false)
    {
        for (int frame = 0; frame < 300; frame++)
        {
            List<string> screen = Show();
            string player = screen.First(l => l.StartsWith("player:"));
            int on = int.Parse(Regex.Match(player, @"on platform (\d+)").Groups[1].Value);
            string line = screen.First(l => l.StartsWith("platform " + (on + 1) + ":"));
            float[] next = Numbers(line);
            float dir = line.Contains(" Left") ? -1f : 1f, half = next[2] / 2f;
            float land = next[0] - dir * (offset ?? (Math.Max(0.3f - half, half - 2.45f) + half - 0.3f) / 2f);
            float from = land - dir * (below ? 0.7f : 3.97f), x = Numbers(player)[0];
            if (dir < 0 ? x <= from : x >= from)
            {
                Do("tap");
                return;
            }
            Do("wait 0.0167");
        }
        throw new Exception("the platform never came to the jump");
    }

    // Lets time pass, a tenth of a second at a time, until a screen line shows what is awaited.
    public List<string> WaitFor(string start, string part, float seconds = 5f)
    {
        for (float t = 0f; t < seconds; t += 0.1f)
        {
            List<string> screen = Show();
            string line = screen.FirstOrDefault(l => l.StartsWith(start));
            if (line != null && line.Contains(part)) return screen;
            Do("wait 0.1");
        }
        throw new Exception("no " + start + " with " + part + " in " + seconds + " s");
    }

    bool disposed;

    public void Dispose()
    {
        if (disposed) return;
        disposed = true;
        try
        {
            if (!process.HasExited)
            {
                process.StandardInput.WriteLine("quit");
                process.StandardInput.Close();
                Output.AddRange(process.StandardOutput.ReadToEnd().Split('\n').Where(l => l.Length > 0));
                if (!process.WaitForExit(10000)) process.Kill();
            }
        }
        catch (IOException)
        {
        }
        process.Dispose();
    }
}
