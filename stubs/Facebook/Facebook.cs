// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.Init succeeds and calls back; logging in signs in the
// local account (the engine stand-in's, whose id is kept in the data folder): the login callback gets a result with
// no error, not cancelled, and AccessToken.CurrentAccessToken holds that id. App requests and shares fail through
// their callbacks (there is no one to reach), and app events are dropped.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public class AccessToken
    {
        internal AccessToken(string userId)
        {
            UserId = userId;
        }

        // Null until someone logs in.
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }
    }

    public static class AppEventName
    {
        public const string CompletedTutorial = "fb_mobile_tutorial_completion";
    }

    public static class AppEventParameterName
    {
        public const string ContentID = "fb_content_id";
        public const string Success = "fb_success";
    }

    // Error set: a failure, its raw result the error; no error: a success, its raw result the given JSON.
    internal class Result : ILoginResult, IAppRequestResult, IShareResult
    {
        public Result(string error, string rawResult)
        {
            Error = error;
            RawResult = error != null ? "{\"error\":\"" + error + "\"}" : rawResult;
        }

        public string Error { get; private set; }
        public bool Cancelled { get { return false; } }
        public string RawResult { get; private set; }
    }

    public static class FB
    {
        private const string Unavailable = "Facebook requests and sharing are not available";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null,
            string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null,
            Dictionary<string, object> parameters = null)
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null,
            FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken(UnityEngine.LocalAccount.Id);
            if (callback != null)
            {
                callback(new Result(null, "{\"user_id\":\"" + AccessToken.CurrentAccessToken.UserId + "\"}"));
            }
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (callback != null)
            {
                callback(new Result(Unavailable, null));
            }
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            if (callback != null)
            {
                callback(new Result(Unavailable, null));
            }
        }
    }
}
