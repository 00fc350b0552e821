/*
 * Wraps the Facebook SDK. It initializes the SDK on Awake, activates the app and asks for the app
 * link once the SDK is initialized, logs the user in with read permissions, and keeps the Facebook
 * user id in PlayerPrefs under a single key. A login that ends with a session asks
 * GameBackupController to load data. Logout clears the stored id and has that controller reset its
 * data. LoginFacebook works as a toggle: when a user is already logged in, it logs out instead.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

public class FacebookController : MonoBehaviour {

    public const string UserFacebookIdKey = "userIdFacebook";

    public static FacebookController Instance;

    public string AppLink;
    public string GameId;
    public string UserId;


    void Awake() {

        // UserId is read from PlayerPrefs only here. Later logins update PlayerPrefs but not this
        // field.
        UserId = PlayerPrefs.GetString(UserFacebookIdKey, string.Empty);
        Instance = this;
        InitFacebook(InitCallback);
    }

    public static string GetUserId() {
        return PlayerPrefs.GetString(UserFacebookIdKey, string.Empty);
    }

    public static void ResetUserId() {
        PlayerPrefs.SetString(UserFacebookIdKey, string.Empty);
    }

    #region Init Facebook
    /// <summary>
    /// When the SDK isn't initialized, activation is left to the callback passed to FB.Init, as
    /// InitCallback does. When it is initialized, activation and the app-link query run directly
    /// here.
    /// </summary>
    public void InitFacebook(InitDelegate initCallBack = null) {
        if (!FB.IsInitialized) {
            FB.Init(initCallBack, OnHideUnity);
        } else {
            FB.ActivateApp();
            FB.GetAppLink(DeepLinkCallback);
            Debug.Log("ActivateApp Facebook SDK");
        }
    }

    private void DeepLinkCallback(IAppLinkResult result) {
        if (!string.IsNullOrEmpty(result.Url)) {
            int invitationStrIndex = new System.Uri(result.Url).Query.IndexOf("request_ids");
            if (invitationStrIndex != -1) {

            }
        }
    }

    public void InitCallback() {
        if (FB.IsInitialized) {
            FB.ActivateApp();
            FB.GetAppLink(DeepLinkCallback);
            Debug.Log("ActivateApp Facebook SDK");
        } else {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown) {
    }
    #endregion

    #region Login Facebook
    public void OnButtonLoginClick() {
        LoginFacebook(true);
    }

    /// <summary>
    /// When the SDK isn't ready and canCallBack is true, the method initializes the SDK and calls
    /// itself again once init succeeds. Otherwise it only starts init, and this login attempt ends
    /// there.
    /// </summary>
    public void LoginFacebook(bool canCallBack = false, System.Action callBack = null) {
        if (FB.IsInitialized) {
            if (FB.IsLoggedIn) {
                LogoutFacebook();
            } else {
                var perms = new List<string>() { "public_profile", "email", "user_friends" };


                // The result goes to AuthCallback, which stores the user id. Backup data is loaded
                // and callBack invoked only if a session exists afterwards.
                FB.LogInWithReadPermissions(perms, (ILoginResult result) => {
                    Debug.Log("Facebook Error" + result.Error);
                    Debug.Log("Facebook RawResult:" + result.RawResult);
                    AuthCallback(result);

                    if (FB.IsLoggedIn) {
                        GameBackupController.Instance.LoadData();
                        if (callBack != null) {
                            callBack();
                        }
                    }
                });
            }
        } else {
            // The retry after init passes callBack on.
            if (canCallBack) {
                InitFacebook(() => {
                    if (FB.IsInitialized) {
                        LoginFacebook(canCallBack, callBack);
                    }
                });
            } else {
                InitFacebook();
            }
        }
    }







    /// <summary>
    /// Any outcome without a session, including an error, is logged as a cancellation.
    /// </summary>
    public void AuthCallback(ILoginResult result) {
        if (FB.IsLoggedIn) {
            AccessToken aToken = AccessToken.CurrentAccessToken;
            Debug.Log(aToken.UserId);
            foreach (string perm in aToken.Permissions) {
                Debug.Log(perm);
            }
            PlayerPrefs.SetString(UserFacebookIdKey, aToken.UserId);
        } else {
            Debug.Log("User cancelled login");
        }
    }

    /// <summary>
    /// The SDK session ends first, then the popup's logout state is updated. The stored id is
    /// cleared before the backup data is reset.
    /// </summary>
    public void LogoutFacebook() {
        FB.LogOut();

        GameBackupController.Instance.FacebookLoginPopup.UpdateLogout();

        ResetUserId();

        GameBackupController.Instance.ResetData();

    }



    public void Callback(IGraphResult result) {
    }

    public void HandleResult(IResult result) {
        if (result == null) {

            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error)) {

        } else if (result.Cancelled) {
        } else if (!string.IsNullOrEmpty(result.RawResult)) {
        }
    }
    #endregion
}
