using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// On the GameContainer: Facebook sign-in, the signed-in user's profile and picture, and sharing
/// the game's link as an invitation. Screens wait on the two events, which fire once per login.
/// </summary>
public class FBModule : MonoBehaviour
{
    public static FBModule Instance;

    public static event Action OnFacebookLoggedIn;
    public static event Action OnFacebookProfileRecieved;

    const string INVITE_URL = "https://play.google.com/store/apps/details?id=com.example.rundash";

    public string UserId;

    public static void Log(string msg)
    {
        if (AppSettings._ == null || !AppSettings._.DEBUG)
            return;
        Debug.Log("Facebook Module | " + msg);
    }

    void Awake()
    {
        Instance = this;
        FB.Init(OnInitComplete);
    }

    void OnInitComplete()
    {
        FB.ActivateApp();
        // A session kept from an earlier start needs no new login, only the profile.
        if (FB.IsLoggedIn)
            RequestProfile();
    }

    public void Login()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, OnLoginResult);
    }

    void OnLoginResult(ILoginResult result)
    {
        if (result.Error != null || result.Cancelled || !FB.IsLoggedIn)
        {
            Log("Login failed: " + result.Error);
            return;
        }

        Log("Logged in");
        if (OnFacebookLoggedIn != null)
            OnFacebookLoggedIn();

        if (SettingsSrn_Actions.Instance != null)
            SettingsSrn_Actions.Instance.ResetFBState();

        RequestProfile();
    }

    void RequestProfile()
    {
        FB.API("me?fields=id,name", HttpMethod.GET, OnProfileResult);
        FB.API("me/picture?type=square&width=256&height=256", HttpMethod.GET, OnPictureResult);
    }

    /// <summary>The player's picture, for the stats and share layouts.</summary>
    void OnPictureResult(IGraphResult result)
    {
        if (result.Error != null || result.Texture == null)
        {
            Log("Picture failed: " + result.Error);
            return;
        }

        UserData.Instance.UserImageTexture = result.Texture;
    }

    void OnProfileResult(IGraphResult result)
    {
        if (result.Error != null)
        {
            Log("Profile failed: " + result.Error);
            return;
        }

        UserId = result.ResultDictionary["id"].ToString();
        Log("Profile: " + result.ResultDictionary["name"] + " (" + UserId + ")");

        if (OnFacebookProfileRecieved != null)
            OnFacebookProfileRecieved();
    }

    /// <summary>Invites friends by sharing the game's store link.</summary>
    public void Invite()
    {
        if (!FB.IsLoggedIn)
        {
            Login();
            return;
        }

        FB.ShareLink(new Uri(INVITE_URL), DAO.Language.GetString("invite-a-friend"), DAO.Language.GetString("invite-oportunity"), null, OnInviteResult);
    }

    void OnInviteResult(IShareResult result)
    {
        if (result.Error != null || result.Cancelled)
            Log("Invite failed: " + result.Error);
        else
            Log("Invite shared: " + result.PostId);
    }
}
