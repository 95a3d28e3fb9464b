/*
 * Connects the game to Google Play Games through Unity's Social API for sign-in, achievements and
 * a leaderboard. Awake publishes the component in the static field, registers and activates the
 * Play Games platform, then starts sign-in. Every other call first checks that the local user is
 * authenticated and otherwise does nothing. The exception is ShowLeaderboardUI, which signs in and
 * opens the board afterwards. IsLoggedIn only ever becomes true here, after a successful sign-in.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class NativeSocial : MonoBehaviour
{
    public static NativeSocial _ = null;
    public static bool IsLoggedIn = false;

    void Awake()
    {
        _ = this;

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        // The configuration is registered before Activate makes Play Games the platform behind
        // Social, so the sign-in started next goes through Play Games.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        Loggin();

    }

    public static void Log(string msg)
    {
        if (AppSettings._ == null || AppSettings._.DEBUG == false) return;
        Debug.Log("Native Social | " + msg);
    }



    public void Loggin(System.Action onLoggedIn = null)
    {
        // When the user is already signed in nothing runs, so onLoggedIn is not invoked; callers
        // such as ShowLeaderboardUI check authentication themselves first.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Log("Successfully Loged in");

                    BI._.Flow_FTUE(BI.FLOW_STEP.GPG_SUCCESS);
                    IsLoggedIn = true;
                    if (onLoggedIn != null)
                        onLoggedIn();
                }
                else
                {
                    Log("Login Failed!");
                    BI._.Flow_FTUE(BI.FLOW_STEP.GPG_FAILED);
                }
            });
        }
    }

    // Report progress to Google Play Games
    public void ReportAchievment(string achievment)
    {
        if (Social.localUser.authenticated)
        {
            // Progress of 100 marks the achievement complete; the outcome is not acted on, and
            // nothing is sent while signed out.
            Social.ReportProgress(achievment, 100, (bool success) =>
            {
                if (success)
                {
                }
            });
        }
    }

    // Post high score to Google Play Games
    public void PostScore(int score)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", (bool success) =>
            {
                if (success)
                {
                }
            });
        }
    }

    // Show Achievments UI
    public void ShowAchievmentsUI()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    // Show Leaderboard UI

    public void ShowLeaderboardUI()
    {
        // The sign-in started here finishes asynchronously, so the leaderboard is requested once it
        // has succeeded.
        if (!Social.localUser.authenticated)
        {
            Loggin(() => PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER"));
            return;
        }



        PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
    }




}
