// Stand-in for the Google Play Games plug-in (namespaces GooglePlayGames and
// GooglePlayGames.BasicApi): PlayGamesPlatform becomes the engine's Social platform on Activate, with
// a plain local player whose sign-in succeeds, answering on a later frame as the real service does.
// Reports of a signed-in player are recorded, printed and answered true.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesLocalUser : ILocalUser
    {
        bool signedIn;

        public string userName
        {
            get { return "Local Player"; }
        }

        public string id
        {
            get { return "g0000000000000000001"; }
        }

        /// <summary>No avatar is loaded here.</summary>
        public Texture2D image
        {
            get { return null; }
        }

        public bool authenticated
        {
            get { return signedIn; }
        }

        /// <summary>Signs in; the callback gets true on a later frame.</summary>
        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Play Games | signing in...");
            PluginCallbacks.RunLater(() =>
            {
                signedIn = true;
                Debug.Log("Play Games | signed in as " + userName);
                if (callback != null) callback(true);
            });
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        /// <summary>Achievement id to the highest progress reported.</summary>
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        /// <summary>Each reported score with its leaderboard id, in order.</summary>
        public readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();
        /// <summary>The screens shown: "achievements" or "leaderboard:ID".</summary>
        public readonly List<string> UIShown = new List<string>();

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
        }

        /// <summary>The platform; made with the default configuration when it was not initialized.</summary>
        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    InitializeInstance(new PlayGamesClientConfiguration());
                }
                return instance;
            }
        }

        /// <summary>Makes the platform; a second call is ignored, as the plug-in does.</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance != null)
            {
                Debug.Log("Play Games | already initialized, call ignored");
                return;
            }
            instance = new PlayGamesPlatform(configuration);
        }

        /// <summary>Makes this the platform that UnityEngine.Social answers from.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Debug.Log("Play Games | ReportProgress refused: not signed in");
                if (callback != null) callback(false);
                return;
            }
            double before;
            if (!Achievements.TryGetValue(achievementID, out before) || progress > before)
            {
                Achievements[achievementID] = progress;
            }
            Debug.Log("Play Games | achievement " + achievementID + " progress " + progress);
            if (callback != null) callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Debug.Log("Play Games | ReportScore refused: not signed in");
                if (callback != null) callback(false);
                return;
            }
            Scores.Add(new KeyValuePair<string, long>(board, score));
            Debug.Log("Play Games | score " + score + " on " + board);
            if (callback != null) callback(true);
        }

        public void ShowAchievementsUI()
        {
            Show("achievements");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Show("leaderboard:" + leaderboardId);
        }

        void Show(string screen)
        {
            if (!user.authenticated)
            {
                Debug.Log("Play Games | " + screen + " screen not shown: not signed in");
                return;
            }
            UIShown.Add(screen);
            Debug.Log("Play Games | " + screen + " screen shown");
        }
    }
}
