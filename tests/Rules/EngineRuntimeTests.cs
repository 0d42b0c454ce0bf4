/*
 * Builds small scenes by hand and advances time with Engine.Step and Engine.Run to watch runtime
 * pieces reach their expected states. Objects get children through Scene.Child and private fields
 * through Scene.Set or reflection. The tests share process-wide state: one test initializes
 * UiManager, ModalManager's scene is built once and cached in static fields, and tests set
 * UiManager.eligibleForClick themselves and toggle sound back after muting it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MelvoVel.Foundation;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

// The game's runtime pieces that rest on the engine stand-in: recycling, animations, views,
// modals, sound, delayed actions and panels.
[Collection("engine")]
public class EngineRuntimeTests
{
    /// <summary>
    /// Logs view callbacks in order. The close-finish and opening overrides call the base method
    /// first, so the view's own handling still runs.
    /// </summary>
    public class LogView : UiView
    {
        public List<string> log = new List<string>();
        public override void OnUiViewClosing() { log.Add("closing"); }
        public override void OnUiViewCloseFinish() { base.OnUiViewCloseFinish(); log.Add("close finish"); }
        public override void OnUiViewOpening() { base.OnUiViewOpening(); log.Add("opening"); }
        public override void OnUiViewOpenFinish() { log.Add("open finish"); }
    }

    [Fact]
    public void RecyclerHandsOutFreeClonesEachPointingAtItsOwnChildren()
    {
        // An inactive prefab with each Platform field pointing at its own child, so the test can
        // check that every clone points at its own copies.
        GameObject prefab = new GameObject("platform");
        prefab.SetActive(false);
        Platform original = prefab.AddComponent<Platform>();
        original.spriteRenderer = prefab.AddComponent<SpriteRenderer>();
        original.spriteRenderer.sprite = new Sprite("platform", new Vector2(2f, 0.5f));
        original.platform = Scene.Child(prefab, "body").transform;
        original.ruby = Scene.Child<Ruby>(prefab, "ruby");
        original.spike = Scene.Child<Spike>(prefab, "spike");
        original.pointSensor = Scene.Child(prefab, "point_sensor");
        GameObject parent = new GameObject("platforms");

        // Starting from 2, the first two clones are taken and activated. A third request still
        // returns a new, active clone, the count becomes 3, and no clone is the original.
        ObjectRecycler<Platform> recycler = new ObjectRecycler<Platform>(parent, original, 2);
        Assert.Empty(recycler.GetActiveObjects());
        Platform a = recycler.GetFreeObject();
        a.SetActive(true);
        Platform b = recycler.GetFreeObject();
        b.SetActive(true);
        Platform c = recycler.GetFreeObject();
        Assert.True(c.gameObject.activeSelf);
        Assert.Equal(3, recycler.Count());
        Assert.Equal(4, new[] { a, b, c, original }.Distinct().Count());
        // Deactivating a makes it the next free object again.
        a.SetActive(false);
        Assert.Same(a, recycler.GetFreeObject());

        foreach (Platform p in new[] { a, b, c })
        {
            Assert.Same(parent.transform, p.transform.parent);
            Assert.Same(p.GetComponent<SpriteRenderer>(), p.spriteRenderer);
            foreach (Component part in new Component[] { p.platform, p.ruby, p.spike, p.pointSensor.transform })
                Assert.Same(p.transform, part.transform.parent);
        }
        // Scaling c leaves the original's body and b's body at scale one, so clones share no
        // children.
        c.SetScale(new Vector3(3f, 1f, 1f));
        Assert.Equal(Vector3.one, original.platform.localScale);
        Assert.Equal(Vector3.one, b.platform.localScale);
    }

    [Fact]
    public void AnimateAndShakeReachTheirEndValuesAndCallBack()
    {
        Scene.Host host = new GameObject("animations").AddComponent<Scene.Host>();
        float run = -1f, twoPhases = -1f, minX = 0f, maxX = 0f;
        Vector2 path = new Vector2(0f, 0f);
        int calls = 0;
        Text counter = new GameObject("counter").AddComponent<Text>();
        RectTransform rect = (RectTransform)new GameObject("shaken", typeof(RectTransform)).transform;

        // Each animation writes through its own lambda. After 15 frames the 0.5 s ones are near
        // halfway and none has called back.
        Helper.Animate(host, 0.5f, v => run = v, () => calls++);
        // The second callback adds 1 to its value, so a value above 1 means the second phase has
        // started and 2 marks its end.
        Helper.Animate(host, 0.2f, v => twoPhases = v, v => twoPhases = 1f + v, () => calls++);
        // This Vector2 form ends at its third vector, (1, 2).
        Helper.Animate(host, new Vector2(0f, 0f), new Vector2(4f, 4f), new Vector2(1f, 2f), 0.2f, (v, t) => path = v, () => calls++);
        counter.Animate(host, 0.5f, 0, 100);
        // Shaking must swing the rect to -10 and +10 on x and then return to the start; frames
        // records the extreme x after each step because the final position alone cannot show the
        // swing.
        rect.Shake(host, new Vector2(0f, 0f), new Vector2(-10f, 0f), new Vector2(10f, 0f), 0.05f, 2, () => calls++);
        Action<int> frames = n =>
        {
            for (int i = 0; i < n; i++)
            {
                Engine.Step();
                minX = Math.Min(minX, rect.anchoredPosition.x);
                maxX = Math.Max(maxX, rect.anchoredPosition.x);
            }
        };

        frames(15);
        Assert.InRange(run, 0.4f, 0.6f);
        Assert.InRange(twoPhases, 1.05f, 1.5f);
        Assert.InRange(int.Parse(counter.text), 40, 60);
        Assert.Equal(0, calls);

        frames(25);
        Assert.Equal(1f, run);
        Assert.Equal(2f, twoPhases);
        Assert.Equal(new Vector2(1f, 2f), path);
        Assert.Equal("100", counter.text);
        // Four of the five animations take a completion callback, and each ran once.
        Assert.Equal(4, calls);
        Assert.Equal(new Vector2(0f, 0f), rect.anchoredPosition);
        Assert.Equal(-10f, minX, 3);
        Assert.Equal(10f, maxX, 3);
    }

    // The only test that initializes UiManager (once per process).
    [Fact]
    public void UiManagerOpensTheDefaultViewThenChangesViewRunningItsActionsInOrder()
    {
        Scene.Host host = new GameObject("ui").AddComponent<Scene.Host>();
        LogView view = new GameObject("menu").AddComponent<LogView>();
        // Sets the private _name so the view carries the Gameplay/Menu name used as the default
        // view.
        Scene.Set(view, "_name", new UiSceneView { scene = UiSceneName.Gameplay, view = UiViewName.Menu });
        Image overlay = new GameObject("fade").AddComponent<Image>();
        UiConfig config = new UiConfig { fadeDuration = 0.2f, fadeOverlay = overlay, defaultView = view.viewName };

        // Initialize opens the default view under the fade overlay and blocks clicks until the 0.2
        // s fade ends.
        UiManager.Initialize(host, config, view);
        Assert.Same(view, UiManager.GetCurrentView());
        Assert.True(view.isOpen && view.gameObject.activeSelf && overlay.gameObject.activeSelf);
        Assert.False(UiManager.eligibleForClick);
        Engine.Run(0.3f);
        Assert.True(UiManager.eligibleForClick);
        Assert.False(UiManager.isViewOnTransition || overlay.gameObject.activeSelf);
        Assert.Equal(new[] { "opening", "open finish" }, view.log);

        view.log.Clear();
        // With 0.2 s fades: by 0.1 s the view is closing and start has run. By 0.3 s middle has
        // run, the close has finished and the view is opening. By 0.5 s end runs before open
        // finish, and clicks are allowed again.
        UiManager.ChangeView(view, () => view.log.Add("start"), () => view.log.Add("middle"), () => view.log.Add("end"));
        Assert.False(UiManager.eligibleForClick);
        Assert.True(UiManager.isViewOnTransition && overlay.gameObject.activeSelf);
        Engine.Run(0.1f);
        Assert.Equal(new[] { "closing", "start" }, view.log);
        Engine.Run(0.2f);
        Assert.Equal(new[] { "closing", "start", "middle", "close finish", "opening" }, view.log);
        Assert.False(UiManager.eligibleForClick);
        Engine.Run(0.2f);
        Assert.Equal(new[] { "closing", "start", "middle", "close finish", "opening", "end", "open finish" }, view.log);
        Assert.True(UiManager.eligibleForClick && view.isOpen);
        Assert.False(UiManager.isViewOnTransition || overlay.gameObject.activeSelf);

        // With no current view the name check is false; the view is set back afterwards.
        UiManager.SetCurrentView(null);
        Assert.False(UiManager.IsCurrentViewEquals(UiSceneName.Gameplay, UiViewName.Menu));
        UiManager.SetCurrentView(view);
    }

    /// <summary>
    /// Handles into the cached modal scene, read by tests after a modal is shown.
    /// </summary>
    static ModalManager modals;
    static GameObject modalBox, modal, negativeButton;
    static Text title, positive;

    // ModalManager is a singleton: its scene is built once.
    static ModalManager Modals()
    {
        // Later calls reuse the scene and handles built by the first call.
        if (modals != null) return modals;
        GameObject root = new GameObject("modal_manager");
        modalBox = Scene.Child(root, "modal_box");
        modal = Scene.Child(modalBox, "modal");
        GameObject icon = Scene.Child(modalBox, "icon"), buttons = Scene.Child(modalBox, "buttons");
        ModalButtons modalButtons = new ModalButtons();
        Scene.Set(modalButtons, "buttons", buttons);
        foreach (string name in new[] { "positive", "negative", "neutral", "fb" })
            Scene.Set(modalButtons, name, Scene.Child<Text>(Scene.Child(buttons, name + "_button"), name));
        // The positive label is read back from ModalButtons' private field so tests can check its
        // text.
        positive = (Text)typeof(ModalButtons).GetField("positive", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(modalButtons);
        negativeButton = buttons.transform.FindChild("negative_button").gameObject;
        Scene.Set(modalBox.AddComponent<ModalBox>(),
            "modal", modal, "modalBox", modalBox.transform, "overlay", Scene.Child<Image>(modal, "overlay"),
            "title", title = Scene.Child<Text>(modalBox, "title"), "body", Scene.Child<Text>(modalBox, "body"),
            "regular", Scene.Child<Image>(icon, "regular"), "timer", Scene.Child<Image>(icon, "timer"),
            "coinReviveIcon", Scene.Child(icon, "coin"), "videoReviveIcon", Scene.Child(icon, "video"),
            "buttons", modalButtons, "modalTimer", modalBox.AddComponent<ModalTimer>());
        LoaderBox loader = Scene.Child<LoaderBox>(root, "loader_box");
        Scene.Set(loader, "modal", Scene.Child(loader.gameObject, "loader_modal"),
            "loaderImage", Scene.Child<Image>(loader.gameObject, "loader_image"), "loaderText", Scene.Child<Text>(loader.gameObject, "loader_text"));
        modals = Scene.Set(root.AddComponent<ModalManager>(), "modalBox", modalBox.GetComponent<ModalBox>(), "loaderBox", loader);
        ModalManager.Initialize(Scene.App());
        Engine.Step();
        return modals;
    }

    [Fact]
    public void ModalShowsRunsItsButtonActionAndCloses()
    {
        ModalManager manager = Modals();
        Scene.Sound();
        Assert.False(modalBox.activeSelf);
        bool ran = false;

        // The OK modal fills the title and the positive label and hides the negative button; after
        // 0.2 s the box has scaled to full size.
        ModalManager.DisplayOKModal("OK", "Saved", "All done", ModalManager.Icon.Success, () => ran = true);
        Assert.True(ModalManager.isOpenModal && modal.activeInHierarchy);
        Assert.Equal(("Saved", "OK"), (title.text, positive.text));
        Assert.False(negativeButton.activeSelf);
        Engine.Run(0.2f);
        Assert.Equal(Vector3.one, modalBox.transform.localScale);

        // Clicks are disabled first, to show that the positive button runs its action and also
        // re-enables clicks; 0.2 s later the modal has closed.
        UiManager.eligibleForClick = false;
        manager.PositiveButton();
        Assert.True(ran && UiManager.eligibleForClick);
        Engine.Run(0.2f);
        Assert.False(ModalManager.isOpenModal);
        Assert.False(modal.activeSelf || modalBox.activeSelf);

        // The icon shows on each modal that has one, a revive icon only on its own modal.
        GameObject icon = modalBox.transform.FindChild("icon").gameObject, coin = icon.transform.FindChild("coin").gameObject;
        foreach ((ModalManager.Icon kind, bool shown, bool coinShown) in new[] { (ModalManager.Icon.None, false, false), (ModalManager.Icon.CoinRevive, true, true), (ModalManager.Icon.Success, true, false) })
        {
            ModalManager.DisplayOKModal("OK", "Icon", "", kind);
            Assert.Equal((shown, coinShown), (icon.activeSelf, coin.activeSelf));
            manager.PositiveButton();
            Engine.Run(0.2f);
        }
    }

    [Fact]
    public void ImageAlphaAndFillTakeFractions()
    {
        Scene.Host host = new GameObject("images").AddComponent<Scene.Host>();
        Image image = new GameObject("bar").AddComponent<Image>();
        // SetAlpha changes only alpha. FillAmount given 40 ends at 0.4, so it takes a percentage.
        image.SetAlpha(0.5f);
        Assert.Equal(0.5f, image.color.a);
        host.StartCoroutine(image.FillAmount(Color.white, Color.white, 40, 0.2f));
        Engine.Run(0.3f);
        Assert.Equal(0.4f, image.fillAmount, 2);
    }

    [Fact]
    public void SoundManagerReusesAFinishedSourceAndCallsBackAfterTheClip()
    {
        SoundConfig config = Scene.Sound();
        // Running 1.1 s first lets any clip still playing finish; count is the pool size, at least
        // two, that the plays below must leave unchanged.
        Engine.Run(1.1f);
        int count = Math.Max(config.sources.Count, 2);
        bool called = false;

        SoundManager.Play(SoundName.Button, () => called = true);
        SoundManager.Play(SoundName.Celebration);
        AudioSource first = config.sources[0], second = config.sources[1];
        Assert.Equal(count, config.sources.Count);
        Assert.Same(config.clips[(int)SoundName.Button].clip, first.clip);
        Assert.Same(config.clips[(int)SoundName.Celebration].clip, second.clip);
        Assert.True(first.isPlaying && second.isPlaying);

        // The button clip has stopped by 0.35 s while the celebration clip goes on; its callback
        // comes only by 0.45 s, after the clip ended.
        Engine.Run(0.35f);
        Assert.False(first.isPlaying);
        Assert.True(second.isPlaying);
        Assert.False(called);
        Engine.Run(0.1f);
        Assert.True(called);

        // The next play reuses the first source, now finished, and adds none.
        SoundManager.Play(SoundName.NotEnoughCurrency);
        Assert.Same(config.clips[(int)SoundName.NotEnoughCurrency].clip, first.clip);
        Assert.True(first.isPlaying);
        Assert.Equal(count, config.sources.Count);

        // Muted, a source played with a callback calls back at once.
        SoundManager.Toggle();
        called = false;
        SoundManager.Play(second, () => called = true);
        Assert.True(called);
        // Toggled back so sound is on again for the tests that follow.
        SoundManager.Toggle();
    }

    [Fact]
    public void WaitActionRunsItsActionAfterTheDelayAndNotBefore()
    {
        Scene.App();
        int runs = 0;
        AppController.WaitAction(() => runs++, 0.5f);
        // 0.45 s then 0.1 s bracket the 0.5 s delay; a further 0.5 s shows the action runs once.
        Engine.Run(0.45f);
        Assert.Equal(0, runs);
        Engine.Run(0.1f);
        Assert.Equal(1, runs);
        Engine.Run(0.5f);
        Assert.Equal(1, runs);

        // Two waits at once each run their own action at its own time.
        List<string> ran = new List<string>();
        // "late" is scheduled first, but "soon"'s 0.2 s delay ends earlier.
        AppController.WaitAction(() => ran.Add("late"), 0.5f);
        AppController.WaitAction(() => ran.Add("soon"), 0.2f);
        Engine.Run(0.6f);
        Assert.Equal(new[] { "soon", "late" }, ran);
    }

    [Fact]
    public void PanelOpensAndClosesWithItsCameraTransition()
    {
        SoundConfig sound = Scene.Sound();
        // The MainCamera tag makes this the scene's main camera, the one whose position the test
        // follows.
        GameObject cameraObject = new GameObject("main_camera") { tag = "MainCamera" };
        Transform camera = cameraObject.AddComponent<Camera>().transform;
        GameObject menu = new GameObject("menu_buttons"), go = new GameObject("settings_panel"), content = Scene.Child(go, "content");
        Panel panel = go.AddComponent<Panel>();
        Vector3 start = new Vector3(10f, 0f, -10f), end = new Vector3(20f, 0f, -10f), home = new Vector3(0f, 0f, -10f);
        // Every GameObject[] field starts empty, then Scene.Set fills the two lists this test
        // uses, so no list is left null.
        foreach (FieldInfo f in typeof(Panel).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(GameObject[])))
            f.SetValue(panel, new GameObject[0]);
        Scene.Set(panel, "panel", content, "transitionTime", 0.25f, "start", start, "end", end, "home", home,
            "objectsToHideOnOpen", new[] { menu }, "objectsToShowOnCloseFinish", new[] { menu });
        Engine.Run(0.5f);
        Assert.False(content.activeSelf);

        UiManager.eligibleForClick = true;
        // Open shows the content, hides the menu, plays the button sound and blocks clicks; over
        // the 0.25 s transition the camera moves from start to end.
        panel.Open();
        Assert.True(content.activeSelf);
        Assert.False(menu.activeSelf || panel.IsOpen() || UiManager.eligibleForClick);
        Assert.Same(panel, Panel.GetCurrentPanel());
        Assert.Contains(sound.sources, s => s.isPlaying && s.clip == sound.clips[(int)SoundName.Button].clip);
        Engine.Run(0.1f);
        Assert.InRange(camera.position.x, 10.1f, 19.9f);
        Engine.Run(0.3f);
        Assert.Equal(end, camera.position);
        Assert.True(panel.IsOpen() && UiManager.eligibleForClick);

        // Close clears the current panel at once; after 0.4 s the camera is home, the content is
        // hidden and the menu is shown again.
        panel.Close();
        Assert.False(panel.IsOpen());
        Assert.Null(Panel.GetCurrentPanel());
        Engine.Run(0.4f);
        Assert.Equal(home, camera.position);
        Assert.False(content.activeSelf);
        Assert.True(menu.activeSelf && UiManager.eligibleForClick);

        panel.Open();
        Engine.Run(0.4f);
        Assert.True(go.activeSelf && content.activeSelf && panel.IsOpen());
        panel.Close();
        Engine.Run(0.4f);
        // The camera is destroyed so it does not stay in the scene, and one step lets Unity's
        // deferred Destroy take effect.
        UnityEngine.Object.Destroy(cameraObject);
        Engine.Step();
    }
}
