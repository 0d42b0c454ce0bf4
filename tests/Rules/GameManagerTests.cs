/*
 * Tests GameManager's static round state through a MonoBehaviour listener that logs each handler
 * call as a short string. Fresh brings the shared state back to an ended round and installs an
 * in-process timer. Listen installs a listener and drops the replay it gets on arrival. Each fact
 * then drives Play, Pause, Resume, Revive, PlayTutorial and End and compares the logged order,
 * including the Did events replayed to a listener set later.
 */
using System.Collections.Generic;
using MelvoVel.Foundation;
using UnityEngine;
using UnityHost;
using Xunit;

[Collection("engine")]
public class GameManagerTests
{
    public class Listener : MonoBehaviour, IGamePlayHandler, IGameEndHandler, IGamePauseHandler, IGameResumeHandler, IGameDidPlayHandler, IGameDidEndHandler
    {
        public List<string> events = new List<string>();
        public void OnGamePlay(GameState s) { events.Add("play " + s); }
        public void OnGameEnd(GameState s) { events.Add("end " + s); }
        public void OnGamePause() { events.Add("pause"); }
        public void OnGameResume() { events.Add("resume"); }
        public void DidGamePlay(GameState s) { events.Add("did " + s); }
        public void DidGameEnd(GameState s) { events.Add("did " + s); }
    }

    static Listener Listen()
    {
        Listener listener = new GameObject("listener").AddComponent<Listener>();
        GameManager.SetEventListener(listener);
        // SetEventListener replays earlier Did events to a new listener (see the late listeners
        // below). Clearing here leaves only events raised from now on.
        listener.events.Clear();
        return listener;
    }

    static SimpleTimer Fresh()
    {
        SimpleTimer timer = InProcess.Timer();
        // Resume leaves any pause, and the repeated End calls close whatever an earlier test left
        // running. A second End on an ended round raises nothing, as the first fact asserts.
        GameManager.Resume();
        GameManager.End();
        GameManager.End();
        GameManager.End();
        return timer;
    }

    [Fact]
    public void PlayPauseResumeEndRaiseTheirEventsAndTheTimerRunsOnlyInPlay()
    {
        SimpleTimer timer = Fresh();
        Listener listener = Listen();

        GameManager.Play();
        Engine.Run(0.5f);
        Assert.True(GameManager.IsPlay());
        // Engine.Run(0.5f) advances simulated time, and the 0.45 to 0.55 range leaves room for
        // frame steps around the half second.
        Assert.InRange(GameManager.GetCurrentGameElapsedTime(), 0.45f, 0.55f);

        GameManager.Pause();
        Engine.Run(0.5f);
        Assert.True(GameManager.IsPause());
        Assert.False(GameManager.IsPlay());
        // After 0.5 s of play and 0.5 s paused the timer still reads about 0.5, so paused time is
        // not counted.
        Assert.InRange(timer.elapsedTime, 0.45f, 0.55f);

        // Pausing while paused and ending while ended add nothing: the expected log below holds a
        // single pause and a single end.
        GameManager.Pause();
        GameManager.Resume();
        Assert.True(GameManager.IsPlay());
        GameManager.End();
        GameManager.End();
        Assert.False(GameManager.IsPlay());
        Assert.Equal(GameState.OnEnd, GameManager.GetCurrentGameState());
        Assert.Equal(new[] { "play OnPlay", "pause", "resume", "end OnEnd" }, listener.events);

        // A listener set afterwards hears what happened before it.
        Listener late = new GameObject("late").AddComponent<Listener>();
        GameManager.SetEventListener(late);
        Assert.Equal(new[] { "did DidPlay", "did DidEnd" }, late.events);
        // Setting the same listener again replays nothing, so the count stays at the two events it
        // already heard.
        GameManager.SetEventListener(late);
        Assert.Equal(2, late.events.Count);
    }

    [Fact]
    public void ReviveAndTutorialEndTheirOwnWay()
    {
        Fresh();
        Listener listener = Listen();

        GameManager.Revive();
        Assert.True(GameManager.IsPlay());
        GameManager.End();
        GameManager.PlayTutorial();
        GameManager.End();

        Assert.Equal(new[] { "play OnPlayRevive", "end OnEndRevive", "play OnPlayTutorial", "end OnEndTutorial" }, listener.events);
        Listener late = new GameObject("late").AddComponent<Listener>();
        GameManager.SetEventListener(late);
        // The replay order is the one asserted, tutorial before revive for both play and end. This
        // is not the order in which the rounds happened.
        Assert.Equal(new[] { "did DidPlayTutorial", "did DidPlayRevive", "did DidEndTutorial", "did DidEndRevive" }, late.events);
    }
}
