// Stand-in for the Facebook SDK (Facebook.Unity): init, login, share and app invite; how the user answers is set by the host or test.
using System;
using System.Collections.Generic;

namespace Facebook { }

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

    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IAppInviteResult : IResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; }
        public string UserId { get; private set; }

        public AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
        }
    }

    // Stand-in only: the one result class behind every result interface.
    public class Result : ILoginResult, IShareResult, IAppInviteResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public string PostId { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public sealed class FB
    {
        public static bool IsInitialized { get; set; }
        public static bool IsLoggedIn { get; set; }

        // Stand-in only: how the user answers the login and share dialogs (kept until changed).
        // Login: LoginError set = fails with it; else LoginUserId set = logs in as that user; else cancelled.
        public static string LoginUserId, LoginError;
        // Share: ShareError set = fails with it; else SharePostId set = posted with that id; else cancelled.
        public static string SharePostId, ShareError;
        // Stand-in only: every share (link, title, description) and every app invite link (the game passes no invite callback).
        public static List<string[]> shares = new List<string[]>();
        public static List<Uri> invites = new List<Uri>();

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            Later.Run(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null) onInitComplete();
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            List<string> perms = new List<string>(permissions);
            Later.Run(() =>
            {
                Result r = new Result();
                if (LoginError != null) { r.Error = LoginError; r.RawResult = "{\"error\":\"" + LoginError + "\"}"; }
                else if (LoginUserId == null) { r.Cancelled = true; r.RawResult = "{\"cancelled\":true}"; }
                else
                {
                    AccessToken.CurrentAccessToken = r.AccessToken = new AccessToken(LoginUserId, perms);
                    IsLoggedIn = true;
                    r.RawResult = "{\"user_id\":\"" + LoginUserId + "\",\"permissions\":\"" + string.Join(",", perms) + "\"}";
                }
                if (callback != null) callback(r);
            });
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            shares.Add(new string[] { contentURL == null ? null : contentURL.ToString(), contentTitle, contentDescription });
            Later.Run(() =>
            {
                Result r = new Result();
                if (ShareError != null) { r.Error = ShareError; r.RawResult = "{\"error\":\"" + ShareError + "\"}"; }
                else if (SharePostId == null) { r.Cancelled = true; r.RawResult = "{\"cancelled\":true}"; }
                else { r.PostId = SharePostId; r.RawResult = "{\"postId\":\"" + SharePostId + "\"}"; }
                if (callback != null) callback(r);
            });
        }

        public sealed class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                invites.Add(appLinkUrl);
            }
        }
    }
}
