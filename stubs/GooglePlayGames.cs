// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform) and Unity's Social API: it never signs in.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>
    /// The platform is never signed in; calls record what was asked.
    /// </summary>
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        public static void Activate()
        {
            Engine.Record("PlayGames: Activate");
        }

        public bool IsAuthenticated()
        {
            // Always false in this stub, unlike the Play Games plug-in, which answers true once a
            // user has signed in.
            return false;
        }

        public void ShowLeaderboardUI()
        {
            Engine.Record("PlayGames: ShowLeaderboardUI");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Engine.Record("PlayGames: ShowLeaderboardUI " + leaderboardId);
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Sign-in, achievements and scores; every request answers false.
    /// </summary>
    public static class Social
    {
        public class LocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Engine.Record("Social: Authenticate (not signed in)");
                // Always answers false here, whereas Unity's Social API reports whether sign-in
                // succeeded.
                callback(false);
            }
        }

        private static LocalUser user = new LocalUser();

        public static LocalUser localUser
        {
            get { return user; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Engine.Record("Social: ReportProgress " + achievementID + " " + progress);
            callback(false);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Engine.Record("Social: ReportScore " + score + " " + board);
            callback(false);
        }

        public static void ShowAchievementsUI()
        {
            Engine.Record("Social: ShowAchievementsUI");
        }
    }
}
