// Stand-in for the Facebook SDK for Unity (Facebook.Unity), as a local sign-in service. Facebook is not reached:
// Init completes at once, a login signs in a local user (FB.StandInUserId) with the permissions asked for and calls
// back without error (or as cancelled, with FB.StandInCancelLogin), LogOut signs out, and GetAppLink calls back with
// an empty Url. Engine.Reset signs out, forgets the Init and sets the host switches back to their defaults.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IAppLinkResult : IResult { string Url { get; } }
    public interface IGraphResult : IResult { }

    sealed class StandInResult : ILoginResult, IAppLinkResult
    {
        public bool Cancelled { get; set; }
        public string Error { get; set; }
        public string RawResult { get; set; }
        public string Url { get; set; }
    }

    public class AccessToken
    {
        internal AccessToken(string userId, IEnumerable<string> permissions) { UserId = userId; Permissions = permissions; }
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; }
        public IEnumerable<string> Permissions { get; }
    }

    public static class FB
    {
        /// <summary>Host/test: the id of the local user that a login signs in.</summary>
        public static string StandInUserId = "local-user-1";
        /// <summary>Host/test switch: true makes a login come back cancelled.</summary>
        public static bool StandInCancelLogin;

        static FB()
        {
            Engine.Resetting += () =>
            {
                IsInitialized = false; AccessToken.CurrentAccessToken = null;
                StandInUserId = "local-user-1"; StandInCancelLogin = false;
            };
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Debug.Log("Facebook: initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Debug.Log("Facebook: ActivateApp"); }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback?.Invoke(new StandInResult { Url = "", RawResult = "{}" });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            StandInResult result;
            if (StandInCancelLogin)
            {
                Debug.Log("Facebook: login cancelled");
                result = new StandInResult { Cancelled = true, RawResult = "{\"cancelled\":true}" };
            }
            else
            {
                string[] perms = (permissions ?? Enumerable.Empty<string>()).ToArray();
                AccessToken.CurrentAccessToken = new AccessToken(StandInUserId, perms);
                Debug.Log("Facebook: logged in as " + StandInUserId);
                string raw = JsonSerializer.Serialize(new { user_id = StandInUserId, permissions = string.Join(",", perms) });
                result = new StandInResult { RawResult = raw };
            }
            callback?.Invoke(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("Facebook: logged out");
        }
    }
}
