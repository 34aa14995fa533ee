// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.Init succeeds and calls back; logging in signs in the
// local account (the engine stand-in's, whose id is kept in the data folder): the login callback gets a result with
// no error, not cancelled, and AccessToken.CurrentAccessToken holds that id. A shared link is posted by that account
// and the callback answers the post's id. An app request goes to the friends picked in the request dialog: the ids
// listed one a line in FacebookFriends.txt of the data folder (none listed: the request is cancelled); the callback
// answers the request's id and its recipients. App events are dropped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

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

    // A success (no error), its raw result the given JSON, or a cancelled dialog.
    internal class Result : ILoginResult, IAppRequestResult, IShareResult
    {
        public Result(string rawResult, bool cancelled = false)
        {
            Cancelled = cancelled;
            RawResult = rawResult;
        }

        public string Error { get { return null; } }
        public bool Cancelled { get; private set; }
        public string RawResult { get; private set; }
    }

    public static class FB
    {
        private const string FriendsFile = "FacebookFriends.txt";
        // Posts and requests sent in this start.
        private static int s_Sent;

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
                callback(new Result("{\"user_id\":\"" + AccessToken.CurrentAccessToken.UserId + "\"}"));
            }
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            string path = Path.Combine(UnityEngine.Application.persistentDataPath, FriendsFile);
            string[] picked = File.Exists(path)
                ? File.ReadAllLines(path).Select(line => line.Trim()).Where(id => id.Length > 0).ToArray() : new string[0];
            if (callback != null)
            {
                callback(picked.Length == 0 ? new Result("{\"cancelled\":true}", true)
                    : new Result("{\"request\":\"" + SentId() + "\",\"to\":\"" + string.Join(",", picked) + "\"}"));
            }
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            if (callback != null)
            {
                callback(new Result("{\"postId\":\"" + SentId() + "\"}"));
            }
        }

        // The id of a post or a request: the local account's, then its number.
        private static string SentId()
        {
            return UnityEngine.LocalAccount.Id + "_" + ++s_Sent;
        }
    }
}
