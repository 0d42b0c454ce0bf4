// The start: the host's part of Unity. It loads the "Gameplay" scene, then runs frames and feeds the
// input that it reads from standard input, one command a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using MelvoVel.Foundation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityHost;

public static class Program
{
    public static int Main(string[] args)
    {
        int seedIndex = Array.IndexOf(args, "--seed");
        if (seedIndex >= 0) UnityEngine.Random.InitState(int.Parse(args[seedIndex + 1]));

        Engine.Load(Scene.Build);
        Engine.Run(1f);

        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "tap":
                    Engine.Tap();
                    break;
                case "click":
                    GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
                    if (target == null) Console.WriteLine("no active element: " + (words.Length > 1 ? words[1] : ""));
                    else Engine.Click(target);
                    break;
                case "back":
                    Engine.Back();
                    break;
                case "wait":
                    float seconds;
                    if (words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Engine.Run(seconds);
                    else Console.WriteLine("wait takes seconds");
                    break;
                case "background":
                    Engine.SetBackground(true);
                    break;
                case "foreground":
                    Engine.SetBackground(false);
                    break;
                case "show":
                    Show();
                    break;
                case "skip":
                    RewardVideo.Skip();
                    break;
                case "quit":
                    Engine.Quit();
                    return 0;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        if (!Engine.HasQuit) Engine.Quit();
        return 0;
    }

    static string Position(string name, Vector3 p)
    {
        return string.Format(CultureInfo.InvariantCulture, "{0}: ({1:0.00}, {2:0.00})", name, p.x, p.y);
    }

    static string Name(UnityEngine.Object o)
    {
        return o == null ? "-" : o.name;
    }

    // What the screen shows: texts, buttons, pictures, sounds playing, the modal, the player and the platforms.
    static void Show()
    {
        GameObject[] active = Engine.Objects.Where(o => o.activeInHierarchy).ToArray();
        foreach (GameObject go in active)
        {
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled) Console.WriteLine("text " + go.name + ": " + text.text.Replace("\n", " / "));
        }
        Console.WriteLine("buttons: " + string.Join(", ", active.Where(o => o.GetComponent<ClickAction>() != null || o.GetComponent<IPointerClickHandler>() != null).Select(o => o.name)));
        foreach (GameObject go in active)
        {
            Image image = go.GetComponent<Image>();
            if (image != null && image.sprite != null && image.sprite.name != go.name) Console.WriteLine("image " + go.name + ": " + image.sprite.name);
            RawImage raw = go.GetComponent<RawImage>();
            if (raw != null && raw.texture != null) Console.WriteLine("image " + go.name + ": " + raw.texture.width + "x" + raw.texture.height);
        }
        foreach (ScrollRect scroll in active.Select(o => o.GetComponent<ScrollRect>()).Where(x => x != null)) Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "list {0} at {1:0.00}", scroll.content.name, scroll.content.anchoredPosition.x));
        string playing = string.Join(", ", Engine.Objects.Where(o => o.transform.parent == null).SelectMany(o => o.GetComponentsInChildren<AudioSource>(true)).Where(a => a.isPlaying).Select(a => a.clip.name));
        if (playing.Length > 0) Console.WriteLine("playing: " + playing);
        if (ModalManager.isOpenModal) Console.WriteLine("modal: " + GameObject.Find("modal_title")?.GetComponent<Text>().text);
        if (ModalManager.isOpenLoader) Console.WriteLine("loader");
        if (Scene.wheel.gameObject.activeInHierarchy) Console.WriteLine("wheel: " + Scene.wheel.wheel.transform.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture));

        Console.WriteLine("backgrounds: " + string.Join(", ", Scene.backgrounds.backgrounds.Where(b => b.gameObject.activeSelf).Select(b => b.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture))));
        foreach (Background b in Scene.backgrounds.backgrounds)
        {
            if (b.HasAirplane() && b.airplane.gameObject.activeInHierarchy) Console.WriteLine(Position("airplane", b.airplane.transform.position));
            if (b.HasCar() && b.car.gameObject.activeInHierarchy) Console.WriteLine(Position("car", b.car.transform.position));
        }
        Console.WriteLine("trees: " + string.Join(", ", Scene.trees.trees.Select(t => t.transform.localRotation.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture))));
        Console.WriteLine("parallax: " + string.Join(", ", Enumerable.Range(0, Scene.parallaxer.transform.childCount).Select(i => Scene.parallaxer.transform.GetChild(i)).Select(t => t.name + " " + t.position.y.ToString("0.00", CultureInfo.InvariantCulture))));
        Vector3 cam = Scene.camera.transform.position;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera: ({0:0.00}, {1:0.00})", cam.x, cam.y));
        Player p = Scene.player;
        Platform carrier = p.transform.parent.GetComponent<Platform>();
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "player: ({0:0.00}, {1:0.00}) {2} {3}{4}", p.transform.position.x, p.transform.position.y,
            p.sprite.enabled ? Name(p.sprite.sprite) : "destroyed", p.isPlayerOnPlatform ? "on platform " + (carrier ?? p.lastStandPlatform).platformNo : "in the air", p.shieldActivated ? " shield" : ""));
        foreach (Platform platform in active.Select(o => o.GetComponent<Platform>()).Where(x => x != null).OrderBy(x => x.platformNo))
        {
            string items = string.Join("", new[] { platform.ruby.IsActive() ? " ruby" : "", platform.spike.IsActive() ? " spike" : "", platform.spring.IsActive() ? " spring" : "",
                platform.wing.IsActive() ? " wing" : "", platform.shield.gameObject.activeSelf ? " shield" : "", platform.enemy.IsActive() ? (platform.enemy.collider2d.enabled ? " enemy" : " fallen enemy") : "",
                platform.hasBestScoreStand ? " best" : "", platform.isMove ? string.Format(CultureInfo.InvariantCulture, " moving {0:0.00}", platform.speed) : "", platform.used ? " used" : "" });
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "platform {0}: ({1:0.00}, {2:0.00}) width {3:0.00} {4}{5}", platform.platformNo,
                platform.transform.position.x, platform.transform.position.y, platform.spriteRenderer.bounds.size.x, platform.side, items));
        }
    }
}
