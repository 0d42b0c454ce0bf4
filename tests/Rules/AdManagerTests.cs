/*
 * Feeds ad events into AdManager and logs what reaches a listener. Listener implements four
 * handler interfaces and records each call as a short string. The test compares those logs after
 * raw AppLovin event strings, after a reward video with its own callbacks, and after two AdMob
 * interstitials.
 */
using System.Collections.Generic;
using MelvoVel.Ads;
using UnityEngine;
using UnityHost;
using Xunit;

[Collection("engine")]
public class AdManagerTests
{
    public class Listener : MonoBehaviour, IAdCloseHandler, IAdFailHandler, IAdLeaveAppHandler, IAdRewardHandler
    {
        public List<string> events = new List<string>();
        public void OnAdClosed() { events.Add("closed"); }
        public void OnAdFailedToLoad(IAdNetwork network, AdType type) { events.Add("failed " + network.GetName() + " " + type); }
        public void OnAdLeavingApplication() { events.Add("left"); }
        public void OnAdRewarded(bool success) { events.Add("rewarded " + success); }
    }

    [Fact]
    public void AppLovinsEventStringsBecomeAdManagersEventsAndCallbacks()
    {
        GameObject app = new GameObject("ads");
        AdManager.Initialize(app);
        Listener listener = app.AddComponent<Listener>();
        AdManager.SetEventListener(listener);
        // Of the eight strings, DISPLAYEDINTER yields no event. The other seven give, in order:
        // close, interstitial load failure, rejected reward, approved reward, reward video load
        // failure, leaving the app, close.
        foreach (string e in new[] { "DISPLAYEDINTER", "HIDDENINTER", "LOADINTERFAILED", "REWARDREJECTED", "REWARDAPPROVEDINFO", "LOADREWARDEDFAILED", "CLICKED", "HIDDENREWARDED" })
            app.SendMessage("onAppLovinEventReceived", e);
        Assert.Equal(new[] { "closed", "failed Applovin Interstitial", "rewarded False", "rewarded True", "failed Applovin RewardVideo", "left", "closed" }, listener.events);

        // A reward video answers its own callbacks once, and the listener too.
        List<string> callbacks = new List<string>();
        listener.events.Clear();
        AdManager.ShowRewardVideo(ok => callbacks.Add("rewarded " + ok), () => callbacks.Add("closed"));
        // One engine step completes the video, which then reports to both its own callbacks and
        // the listener in the same order.
        Engine.Step();
        Assert.Equal(new[] { "rewarded True", "closed" }, callbacks);
        Assert.Equal(new[] { "rewarded True", "closed" }, listener.events);

        // An AdMob interstitial reports its close, and so does the one fetched after it.
        AdMobAd admob = new AdMobAd();
        admob.SetIds(new Id(), new Id(), new Id());
        admob.FetchInterstitial();
        admob.RegisterEvents();
        listener.events.Clear();
        for (int i = 0; i < 2; i++)
        {
            // Each show is followed by a step, so its close arrives before the next show. The
            // second close reaching the listener shows that the handlers from RegisterEvents still
            // apply to the interstitial fetched afterwards.
            admob.ShowInterstitial();
            Engine.Step();
        }
        Assert.Equal(new[] { "closed", "closed" }, listener.events);
    }
}
