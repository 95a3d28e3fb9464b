// Stand-in for the engine's Social API: the UnityEngine.Social static class, which hands each call
// on to the active platform, and the UnityEngine.SocialPlatforms interfaces. Until a plug-in sets
// Social.Active, the engine's own Local platform answers: a local user who signs in at once, and
// reports that are recorded, printed and answered true.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    /// <summary>The engine's default platform: everything stays on this device.</summary>
    public class Local : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();

        /// <summary>Achievement id to the highest progress reported.</summary>
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        /// <summary>Each reported score with its leaderboard id, in order.</summary>
        public readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();
        /// <summary>The screens asked for: "achievements", "leaderboard".</summary>
        public readonly List<string> UIShown = new List<string>();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            double before;
            if (!Achievements.TryGetValue(achievementID, out before) || progress > before)
            {
                Achievements[achievementID] = progress;
            }
            Debug.Log("Social | achievement " + achievementID + " progress " + progress);
            if (callback != null) callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores.Add(new KeyValuePair<string, long>(board, score));
            Debug.Log("Social | score " + score + " on " + board);
            if (callback != null) callback(true);
        }

        public void ShowAchievementsUI()
        {
            UIShown.Add("achievements");
            Debug.Log("Social | achievements screen shown");
        }

        public void ShowLeaderboardUI()
        {
            UIShown.Add("leaderboard");
            Debug.Log("Social | leaderboard screen shown");
        }

        class LocalUser : ILocalUser
        {
            bool signedIn;

            public string userName
            {
                get { return "Local User"; }
            }

            public string id
            {
                get { return "0"; }
            }

            /// <summary>No picture is loaded here.</summary>
            public Texture2D image
            {
                get { return null; }
            }

            public bool authenticated
            {
                get { return signedIn; }
            }

            public void Authenticate(Action<bool> callback)
            {
                signedIn = true;
                Debug.Log("Social | local user signed in");
                if (callback != null) callback(true);
            }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        /// <summary>The platform that answers; the engine's Local one until a plug-in sets another.</summary>
        public static ISocialPlatform Active
        {
            get
            {
                if (active == null) active = new Local();
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}
