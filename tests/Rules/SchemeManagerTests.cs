/*
 * Drives SchemeManager.Execute with games played, elapsed time, score, best, balance and three
 * flags. A logging listener records which scheme events one call raises. Values come from the live
 * SchemeSettings thresholds, so the expectations follow that configuration. The calls run in one
 * sequence on SchemeManager's shared static state, so later expectations depend on earlier ones,
 * such as the first interstitial already shown and a pending scheme being cleared.
 */
using System.Collections.Generic;
using MelvoVel.Ads;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class SchemeManagerTests
{
    public class Listener : MonoBehaviour, ISchemeEventsHandler
    {
        public List<string> events = new List<string>();
        public void OnWowScheme() { events.Add("wow"); }
        public void OnRateAppScheme() { events.Add("rate"); }
        public void OnInterstitialScheme() { events.Add("interstitial"); }
        public void OnExpertCoinReviveScheme() { events.Add("expert coin"); }
        public void OnExpertVideoReviveScheme() { events.Add("expert video"); }
        public void OnPeriodicCoinReviveScheme() { events.Add("periodic coin"); }
        public void OnPeriodicVideoReviveScheme() { events.Add("periodic video"); }
        public void OnPendingVideoReviveScheme() { events.Add("pending video"); }
        public void OnPendingPeriodicCoinScheme(int tookAmount) { events.Add("pending coin " + tookAmount); }
    }

    /// <summary>
    /// Set inside the fact before the first Execute. The helper below needs it.
    /// </summary>
    Listener listener;

    /// <summary>
    /// Clears the log first, so the returned array holds only the events raised by this one call.
    /// </summary>
    string[] Execute(int played, float elapsed, int score, int best, int balance, bool adRemoved = false, bool video = true, bool interstitial = true)
    {
        listener.events.Clear();
        SchemeManager.Execute(played, elapsed, score, best, balance, adRemoved, video, interstitial);
        return listener.events.ToArray();
    }

    [Fact]
    public void ExecuteOffersWhatTheGameEarned()
    {
        SchemeSettings s = AdSettings.GetInstance().schemeSettings;
        SchemeManager.Initialize();
        listener = new GameObject("scheme listener").AddComponent<Listener>();
        SchemeManager.SetEventListener(listener);
        // Best starts one under the wow threshold, so the wow check later can cross it with best +
        // 1.
        int low = s.periodicReviveMinScore, expert = s.expertReviveMinScore, best = s.wowThreshold - 1;

        // Nothing interrupts the first minutes of play, nor a player who removed the ads.
        Assert.Empty(Execute(1, s.noInterruptThreshold / 2f, low, best, 100));
        Assert.Empty(Execute(2, s.noInterruptThreshold, low, best, 100, adRemoved: true));

        // The first interstitial, with the periodic revive button by rubies.
        Assert.Equal(new[] { "interstitial", "periodic coin" }, Execute(3, 5, low, best, 100));
        Assert.Equal(SchemeManager.SchemeType.PeriodicCoinRevive, SchemeManager.GetPeriodicReviveScheme());

        // An expert score is offered a revive: by rubies, else by video.
        Assert.Equal(new[] { "expert coin" }, Execute(4, 5, expert, expert, 100));
        // The same expert score with a balance of 0 is offered the video revive. With no video
        // available it is offered nothing.
        Assert.Equal(new[] { "expert video" }, Execute(5, 5, expert, expert, 0));
        Assert.Empty(Execute(6, 5, expert, expert, 0, video: false));

        // Then the interstitial by games played and time.
        Assert.Equal(new[] { "interstitial" }, Execute(7, s.interstitialGamplayElapsedThreshold, low - 1, best, 0));
        // With no interstitial available, a periodic score and no rubies get only the video
        // revive.
        Assert.Equal(new[] { "periodic video" }, Execute(8, 1, low, best, 0, interstitial: false));

        // Reaching rateThreshold games asks for a rating. Best reaching the wow threshold raises
        // wow, and a best 50 higher in the next game raises nothing.
        Assert.Equal(new[] { "rate" }, Execute(s.rateThreshold, 1, 0, best, 0));
        Assert.Equal(new[] { "wow" }, Execute(9, 1, 0, best + 1, 0));
        Assert.Empty(Execute(10, 1, 0, best + 50, 0));

        // A revive taken in the last game is settled at this game's end.
        SchemeManager.SetPendingScheme(SchemeManager.SchemeType.ExpertCoinRevive);
        // A pending coin revive is settled with s.minBalance as the amount taken, and the pending
        // state is then cleared.
        Assert.Equal(new[] { "pending coin " + s.minBalance }, Execute(11, 1, 0, best, 0));
        Assert.False(SchemeManager.HasPendingScheme());
        SchemeManager.SetPendingScheme(SchemeManager.SchemeType.PeriodicVideoRevive);
        Assert.Equal(new[] { "pending video" }, Execute(12, 1, 0, best, 0));
    }
}
