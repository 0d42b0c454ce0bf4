// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and sharing service that is not rebuilt:
// the calls are printed and answered (the player logs in when asked; the Graph API and the share
// dialog answer with no error).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityHost;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public delegate void InitDelegate();

    public static class FB
    {
        sealed class Result : ILoginResult, IGraphResult, IShareResult
        {
            public string Error { get { return null; } }
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
        {
            // This stub logs in every time with no error, whatever permissions are asked for. The
            // real SDK shows a login dialog that the user may cancel or refuse.
            IsLoggedIn = true;
            Engine.Print("facebook: login " + string.Join(",", permissions));
            if (callback != null) callback(new Result());
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            string form = formData == null ? "" : " " + string.Join("&", formData.Select(p => p.Key + "=" + p.Value));
            Engine.Print("facebook: " + method + " " + query + form);
            if (callback != null) callback(new Result());
        }

        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Engine.Print("facebook: share " + contentURL + " | " + contentTitle + " | " + contentDescription);
            if (callback != null) callback(new Result());
        }
    }
}
