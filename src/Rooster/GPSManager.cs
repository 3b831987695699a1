/*
 * Wraps Google Play Games for sign-in, leaderboards and achievements. Start activates the platform
 * only when IsActive is set. If IsAuthenticate is also set, it signs the user in with no follow-up
 * action. Showing leaderboards or achievements signs the user in first when needed and opens the
 * UI from the success callback. Score and achievement reports return without doing anything when
 * no user is signed in. LeaderBoards is read by position: entry 0 takes total stars, entry 1 the
 * level and entry 2 the game score.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Rooster
{
    public class GPSManager : SingletonGame<GPSManager>
    {
        public bool IsActive = false;
        public bool IsAuthenticate = false;

        /// <summary>
        /// Needs at least three entries, because PutStar, PutLevel and PutScoreGame read indices 0
        /// to 2; with fewer entries those calls throw.
        /// </summary>
        public List<string> LeaderBoards;


        void Start()
        {
            if (IsActive)
            {
                GooglePlayGames.PlayGamesPlatform.Activate();
                if (IsAuthenticate)
                {
                    if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
                    {
                        Authenticate(null);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the callback only on a successful sign-in. A failed sign-in or a null callback does
        /// nothing, so the UI the caller asked for never opens.
        /// </summary>
        void Authenticate(Action callback)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    if (callback != null)
                        callback();
                }
            });
        }

        public void AuthenticateAndShowLeaderBoard()
        {
            if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
                Authenticate(ShowAllLeaderBoard);
            else
                ShowAllLeaderBoard();
        }

        public void ShowLeaderBoard(string leaderBoard)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderBoard);
        }

        public void ShowAllLeaderBoard()
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }


        public void UnLockAchievement(string achievement, Action callBackSuccess)
        {
            if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
                return;

            // Activate is called again before the report; a progress of 100 marks the achievement
            // as fully unlocked.
            GooglePlayGames.PlayGamesPlatform.Activate();
            Social.ReportProgress(achievement, 100.0f, (bool success) =>
            {
                if (success)
                {
                    if (callBackSuccess != null)
                        callBackSuccess();
                }
            });
        }

        public void ShowAchievementUI()
        {
            if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
            {
                Authenticate(Social.ShowAchievementsUI);
            }
            else
                Social.ShowAchievementsUI();
        }

        public void PutScore(long score, string leaderBoard)
        {
            if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
                return;

            GooglePlayGames.PlayGamesPlatform.Activate();
            Social.ReportScore(score, leaderBoard, (bool success) =>
            {
            });
        }

        public void PutStar()
        {
            PutScore(GameSharedPref.GetTotalStar(), LeaderBoards[0]);
        }

        public void PutLevel(int level)
        {
            PutScore(level, LeaderBoards[1]);
        }

        public void PutScoreGame(float score)
        {
            // The cast drops the fraction, so a score of 12.9 is reported as 12.
            PutScore((long)score, LeaderBoards[2]);
        }


    }

}
