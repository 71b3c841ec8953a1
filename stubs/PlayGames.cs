// Stand-in for the Play Games plug-in (GooglePlayGames). Sign-in succeeds as the account that the
// environment variable PLAY_GAMES_ACCOUNT names and fails when it is unset.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum Gravity { TOP, BOTTOM }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        internal static PlayGamesPlatform instance;
        string account;
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        public bool authenticated => account != null;
        public bool IsAuthenticated() => authenticated;
        /// <summary>
        /// Popup placement is ignored here, while the real plug-in places its sign-in and
        /// achievement popups at the given edge.
        /// </summary>
        public void SetGravityForPopups(BasicApi.Gravity gravity) { }

        public void Authenticate(Action<bool> callback)
        {
            var name = Environment.GetEnvironmentVariable("PLAY_GAMES_ACCOUNT");
            account = string.IsNullOrEmpty(name) ? null : name;
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated) scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) achievements[achievementID] = progress;
            callback(authenticated);
        }

        /// <summary>
        /// Logs the best scores kept in this stub instead of opening the Play Games leaderboard
        /// screen as the real plug-in does.
        /// </summary>
        public void ShowLeaderboardUI() =>
            Debug.Log("Leaderboards of " + account + ": " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));

        public void ShowAchievementsUI() =>
            Debug.Log("Achievements of " + account + ": " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%")));
    }
}
