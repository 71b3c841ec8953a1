// Stand-in for the Facebook SDK for Unity (Facebook.Unity). The account on this machine is the
// environment variable FACEBOOK_USER_ID; unset, a login is cancelled.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    class Result : ILoginResult, IShareResult
    {
        public bool Cancelled { get; set; }
        public string Error { get; set; }
        public string PostId { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        static int posts;
        public static bool IsInitialized { get; internal set; }
        public static bool IsLoggedIn { get; internal set; }

        /// <summary>
        /// onHideUnity is never called in this stub.
        /// </summary>
        public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var userId = Environment.GetEnvironmentVariable("FACEBOOK_USER_ID");
            IsLoggedIn = !string.IsNullOrEmpty(userId);
            AccessToken.CurrentAccessToken = IsLoggedIn ? new AccessToken { UserId = userId } : null;
            callback?.Invoke(new Result { Cancelled = !IsLoggedIn });
        }

        /// <summary>
        /// The real SDK opens a share dialog; here the post is only printed and, when logged in,
        /// reported as made at once.
        /// </summary>
        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Console.WriteLine("Facebook feed: " + linkName + " " + link + " " + mediaSource);
            callback?.Invoke(IsLoggedIn
                ? new Result { PostId = AccessToken.CurrentAccessToken.UserId + "_" + ++posts }
                : new Result { Error = "Not logged in" });
        }
    }
}
