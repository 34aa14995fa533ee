// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.Init succeeds and calls back; nobody can log in
// (the login callback gets an error result, no access token), app requests and shares fail the same way, and app
// events are dropped.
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
        AccessToken AccessToken { get; }
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public class AccessToken
    {
        // Null: nobody is logged in.
        public static AccessToken CurrentAccessToken { get; private set; }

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

    internal class FailedResult : ILoginResult, IAppRequestResult, IShareResult
    {
        public FailedResult(string error)
        {
            Error = error;
            RawResult = "{\"error\":\"" + error + "\"}";
        }

        public string Error { get; private set; }
        public bool Cancelled { get { return false; } }
        public string RawResult { get; private set; }
        public AccessToken AccessToken { get { return null; } }
    }

    public static class FB
    {
        private const string Unavailable = "Facebook is not available";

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
            if (callback != null)
            {
                callback(new FailedResult(Unavailable));
            }
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (callback != null)
            {
                callback(new FailedResult(Unavailable));
            }
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            if (callback != null)
            {
                callback(new FailedResult(Unavailable));
            }
        }
    }
}
