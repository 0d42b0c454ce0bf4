// Stand-in for Unity's Social API (UnityEngine.SocialPlatforms) and GooglePlayGames, a sign-in
// service that is not rebuilt: the local player signs in when asked (unless DEVICE_OFFLINE is set,
// as on a device with no network); reported scores and achievement progress are kept and answered
// true; showing a leaderboard or the achievements is printed.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityHost;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public string userName
            {
                get { return authenticated ? "Player" : ""; }
            }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = Environment.GetEnvironmentVariable("DEVICE_OFFLINE") != "1";
                Engine.Print("sign-in: " + (authenticated ? "signed in" : "failed"));
                callback(authenticated);
            }
        }

        static readonly LocalUser user = new LocalUser();
        internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        internal static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        internal static void SignOut()
        {
            user.authenticated = false;
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            Engine.Print("score reported: " + board + " " + score);
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            Engine.Print("achievement reported: " + achievementID + " " + progress);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Engine.Print("leaderboard shown");
        }

        public static void ShowAchievementsUI()
        {
            Engine.Print("achievements shown");
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static void Activate()
        {
        }

        public void SignOut()
        {
            UnityEngine.Social.SignOut();
        }
    }
}
