/*
 * Connects the game to Facebook: it initializes the SDK on Awake, logs the player in with read
 * permissions, and then shares a store link or sends an app invite. After a successful login,
 * either in HandleResult or in the login callback inside SendAppInvite, it hands the access
 * token's user id to UserSaveController and starts loading that player's save with
 * GetUserData(false). Login and share results arrive asynchronously through SDK callbacks.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Facebook.Unity;
using Facebook;

public class FaceBookManager : MonoBehaviour {
    /// <summary>
    /// Link passed to the mobile app invite dialog.
    /// </summary>
    private string fbAppLink = "https://fb.me/YOUR_APP_LINK_ID";

	// Use this for initialization
	void Awake () {
        // Init runs only when the SDK is not set up yet; OnInitComplete only logs the resulting
        // state.
        if (!FB.IsInitialized)
        {
            FB.Init(OnInitComplete, null, null);
        }
    }

    private void OnInitComplete()
    {
        string logMessage = string.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'", FB.IsLoggedIn, FB.IsInitialized);
        Debug.Log(logMessage);
    }

    public void FaceBookLogin()
    {
        // Until Init completes, this call does nothing.
        if (!FB.IsInitialized)
        {
            return;
        }

        // If the player is not logged in, this asks for a login and HandleResult continues from
        // there; if already logged in, it goes straight to sharing without reloading the save.
        if (!FB.IsLoggedIn)
        {
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(perms, HandleResult);
        }
        else
        {
            FB.ShareLink(
                    new System.Uri("https://play.google.com/store/apps/details?id=com.laugh.halloween.bubble"),
                    Application.productName,
                    "I found a Cool talking Game. Wish play with you. Come join me!",
                    null,
                    delegate(IShareResult shareResult) {
                        // Cancelled and failed shares are both logged as errors; a success is
                        // logged with its post id when one is returned.
                        if (shareResult.Cancelled || !String.IsNullOrEmpty(shareResult.Error))
                        {
                            Debug.Log("ShareLink Error: " + shareResult.Error);
                        }
                        else if (!String.IsNullOrEmpty(shareResult.PostId))
                        {
                            // Print post identifier of the shared content
                            Debug.Log(shareResult.PostId);
                        }
                        else
                        {
                            // Share succeeded without postID
                            Debug.Log("ShareLink success!");
                        }
                });
        }
        
    }

    /// <summary>
    /// Returns early when there is no result, an error or a cancel; only a login with a non-empty
    /// raw result goes on to set the Facebook id, load the save and open the share dialog.
    /// </summary>
    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            Debug.Log("Null Response");
            return;
        }

        if (!string.IsNullOrEmpty(result.Error))
        {
            return;
        }
        else if (result.Cancelled)
        {
            return;
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            // The id must be set before GetUserData builds the "F" record name, because that name
            // is cached once built.
            Singleton<UserSaveController>.Instance.UserIDFaceBook = AccessToken.CurrentAccessToken.UserId;
            Singleton<UserSaveController>.Instance.GetUserData(false);
            FB.ShareLink(
                    new System.Uri("https://play.google.com/store/apps/details?id=com.laugh.halloween.bubble"),
                    Application.productName,
                    "I found a Cool talking Game. Wish play with you. Come join me!",
                    null,
                    delegate(IShareResult shareResult) {
                        if (shareResult.Cancelled || !String.IsNullOrEmpty(shareResult.Error))
                        {
                            Debug.Log("ShareLink Error: " + shareResult.Error);
                        }
                        else if (!String.IsNullOrEmpty(shareResult.PostId))
                        {
                            // Print post identifier of the shared content
                            Debug.Log(shareResult.PostId);
                        }
                        else
                        {
                            // Share succeeded without postID
                            Debug.Log("ShareLink success!");
                        }
                    });
        }
    }

    /// <summary>
    /// Invites directly when logged in; otherwise it logs in first and invites only if the login
    /// succeeded, loading the save along the way as HandleResult does.
    /// </summary>
    public void SendAppInvite()
    {
        if (FB.IsLoggedIn)
        {
            FB.Mobile.AppInvite(new System.Uri(fbAppLink), null, null);
        }
        else
        {
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(perms, delegate(ILoginResult r) {
                if (FB.IsLoggedIn)
                {
                    Singleton<UserSaveController>.Instance.UserIDFaceBook = AccessToken.CurrentAccessToken.UserId;
                    Singleton<UserSaveController>.Instance.GetUserData(false);
                    FB.Mobile.AppInvite(new System.Uri(fbAppLink), null, null);
                }
            });
        }
    }
}
