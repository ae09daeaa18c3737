// Stand-in for the Google Play Games plugin for Unity: GooglePlayGames.PlayGamesPlatform.
// The local user signs in at once; reports are kept (read-only for tests) and succeed only while signed in.
// Each report is printed with its outcome ("[gpgs] score 1080 LEADERBOARD_ID", "[gpgs] score refused: signed out").
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly Dictionary<string, double> m_achievements = new Dictionary<string, double>();
        readonly Dictionary<string, long> m_scores = new Dictionary<string, long>();

        /// <summary>Achievement id -> progress reported.</summary>
        public IReadOnlyDictionary<string, double> Achievements => m_achievements;
        /// <summary>Leaderboard id -> best score reported.</summary>
        public IReadOnlyDictionary<string, long> Scores => m_scores;

        public static void Activate() { Social.Active = new PlayGamesPlatform(); }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }
        public string userName => authenticated ? "Player" : "";
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }
        public void SignOut() { authenticated = false; }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) m_achievements[achievementID] = progress;
            Report("achievement", achievementID + " " + progress);
            callback?.Invoke(authenticated);
        }
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated && (!m_scores.TryGetValue(board, out var best) || score > best)) m_scores[board] = score;
            Report("score", score + " " + board);
            callback?.Invoke(authenticated);
        }
        void Report(string what, string report) => Debug.Log($"[gpgs] {what} " + (authenticated ? report : "refused: signed out"));
        public void ShowAchievementsUI() { Debug.Log("[gpgs] achievements UI"); }
        public void ShowLeaderboardUI() { Debug.Log("[gpgs] leaderboard UI"); }
    }
}
