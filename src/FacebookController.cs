/*
 * Wraps the Facebook Unity SDK in a singleton: it starts the SDK on awake, then offers link
 * sharing, login with publish permission and a page-opening action. SDK calls are asynchronous and
 * report back through the private callbacks, which mostly log. InitCallback also activates the
 * app, and AuthCallback runs and clears the pending onFBLogInSuccessful action. LikeOnFacebook
 * asks Android's package manager through JNI whether the Facebook app is installed, and uses that
 * to choose between the app and the browser.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FacebookController : WonderSingleton<FacebookController> {

    /// <summary>
    /// Pending action that AuthCallback runs after a successful login; it is cleared on both
    /// success and failure, so it runs at most once per assignment.
    /// </summary>
    Action onFBLogInSuccessful;

    protected override void AwakeSingleton()
    {
        base.AwakeSingleton();
        //Initializing Facebook
        if (!FB.IsInitialized)
        {
            // Init is asynchronous, so ActivateApp waits for InitCallback; when the SDK is already
            // initialized, the app is activated right away.
            FB.Init(InitCallback, null);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.LogWarning("Failed to Initialize the Facebook SDK");
        }
    }

    //Sharing Link: https://developers.facebook.com/docs/unity/examples#feeddialog
    public void ShareOnFacebook()
    {
        FB.ShareLink(new Uri("http://thevirus.example/"), "The Virus : Cry for Help", "Available on Apple App Store and google play", null, ShareCallback);
    }

    private void ShareCallback(IShareResult result)
    {
        // A cancelled share and an error share one branch; on a cancel the logged error text may
        // be empty.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.PostId))
        {
            //Print post identifier of the shared content
            Debug.Log(result.PostId);
        }
        else
        {
            //Share succeeded without postID
            Debug.Log("ShareLink success!");
        }
    }

    public void LikeOnFacebook()
    {
        if (checkPackageAppIsPresent("com.facebook.katana"))
        {
            Application.OpenURL("fb://page/YOUR_FACEBOOK_PAGE_ID");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/YOUR_FACEBOOK_PAGE_ID");
        }
    }

    /// <summary>
    /// Scans every installed package through JNI, disposing each wrapper per iteration, and returns
    /// true on the first exact packageName match. It relies on Android classes, so it only works in
    /// an Android player.
    /// </summary>
    bool checkPackageAppIsPresent(string package)
    {
        using AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        using AndroidJavaObject PackageManager = obj_Activity.Call<AndroidJavaObject>("getPackageManager");

        using AndroidJavaObject appList = PackageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int size = appList.Call<int>("size");
        for (int i = 0; i < size; i++)
        {
            using AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
            string packageNew = appInfo.Get<string>("packageName");
            if (packageNew.CompareTo(package) == 0)
            {
                return true;
            }
        }
        return false;
    }

    public void LoginWithPublishPermission()
    {
        Debug.Log("initiate facebook login");
        var perms = new List<string>() { "publish_actions" };
        FB.LogInWithPublishPermissions(perms, AuthCallback);
    }

    void AuthCallback(ILoginResult result)
    {
        // Success is judged from FB.IsLoggedIn, not from the result object.
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            // Print current access token's User ID
            Debug.Log(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
            if (onFBLogInSuccessful != null)
            {
                onFBLogInSuccessful();
                onFBLogInSuccessful = null;
            }
        }
        else
        {
            Debug.Log("User cancelled login");
            onFBLogInSuccessful = null;
        }
    }

    public bool IsPublishActionsGranted()
    {
        // Reads CurrentAccessToken directly, so call it only after a login has produced a token.
        return Utilities.ToCommaSeparateList(AccessToken.CurrentAccessToken.Permissions).Contains("publish_actions");
    }
}
