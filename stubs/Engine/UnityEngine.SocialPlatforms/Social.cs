// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms.ILocalUser: nobody is signed in, authenticating answers false, reports and UI calls are logged and answer false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    internal class LocalUser : ILocalUser
    {
        public bool authenticated
        {
            get { return false; }
        }

        /// <summary>
        /// Always answers false here, whereas Unity's social platform signs the user in and answers
        /// true on success.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Social: sign-in cancelled");
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>
        /// Only logs here; Unity shows the platform's achievements screen.
        /// </summary>
        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: achievements UI (not signed in)");
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social: leaderboard UI (not signed in)");
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: report progress " + achievementID + " " + progress);
            if (callback != null)
            {
                callback(false);
            }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: report score " + score + " to " + board);
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
