// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): sign-in always succeeds; scores, progress and UI calls are kept.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in succeeds at once, with no sign-in UI and no network. The callback gets true
            // before Authenticate returns.
            authenticated = true;
            if (callback != null) callback(true);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public ILocalUser localUser { get; } = new PlayGamesLocalUser();
        public Dictionary<string, long> Scores { get; } = new Dictionary<string, long>();
        public Dictionary<string, double> Progress { get; } = new Dictionary<string, double>();
        public List<string> LeaderboardUIShown { get; } = new List<string>(); // null: all boards
        public int AchievementsUIShown { get; private set; }

        static PlayGamesPlatform()
        {
            EngineHost.Resetting += () => instance = null;
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public bool IsAuthenticated()
        {
            return localUser.authenticated;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // This stub keeps the last score reported for each board, even a lower one. A Play
            // Games leaderboard keeps the player's best score.
            Scores[board] = score;
            if (callback != null) callback(true);
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Progress[achievementId] = progress;
            if (callback != null) callback(true);
        }

        public void ShowAchievementsUI()
        {
            AchievementsUIShown++;
        }

        public void ShowLeaderboardUI()
        {
            LeaderboardUIShown.Add(null);
        }

        public void ShowLeaderboardUI(string boardId)
        {
            LeaderboardUIShown.Add(boardId);
        }
    }
}
