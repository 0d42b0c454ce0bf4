// Stand-in for the AppLovin SDK, an ad service that is not rebuilt: ads load at once when they are
// requested; showing one prints it and sends the SDK's event strings to the listener object
// (SendMessage "onAppLovinEventReceived"): the displayed event now, the rest on the next frame. A
// reward video that the host's RewardVideo.Skip named is closed early.
using UnityEngine;
using UnityHost;

public static class AppLovin
{
    static string listener;
    static bool interstitialLoaded, rewardedLoaded;

    public static void SetSdkKey(string key)
    {
    }

    public static void InitializeSdk()
    {
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listener = gameObjectName;
    }

    static void Send(string events)
    {
        GameObject go = GameObject.Find(listener);
        if (go != null) go.SendMessage("onAppLovinEventReceived", events);
    }

    public static void PreloadInterstitial()
    {
        // Loaded at once in this stub, unlike the SDK, which fetches the ad over the network
        // first.
        interstitialLoaded = true;
    }

    public static bool HasPreloadedInterstitial()
    {
        return interstitialLoaded;
    }

    public static void ShowInterstitial()
    {
        if (!interstitialLoaded) return;
        interstitialLoaded = false;
        Engine.Print("ad: AppLovin interstitial");
        Send("DISPLAYEDINTER");
        Engine.Later(() => Send("HIDDENINTER"));
    }

    public static void LoadRewardedInterstitial()
    {
        rewardedLoaded = true;
    }

    public static bool IsIncentInterstitialReady()
    {
        return rewardedLoaded;
    }

    public static void ShowRewardedInterstitial()
    {
        if (!rewardedLoaded) return;
        rewardedLoaded = false;
        Engine.Print("ad: AppLovin reward video");
        Send("DISPLAYEDREWARDED");
        bool skipped = RewardVideo.TakeSkip();
        Engine.Later(() =>
        {
            Send(skipped ? "USERCLOSEDEARLY" : "REWARDAPPROVEDINFO");
            Send("HIDDENREWARDED");
        });
    }
}
