// Stand-in for Google Play Games services (not the real service): a local player signs in
// successfully, ReportScore keeps the best score per leaderboard id, ShowLeaderboardUI writes the kept
// scores to the log, SignOut signs the player out. Callbacks arrive on a later frame (Engine.Later).
// On Engine.Resetting the platform is dropped (scores forgotten) and Social.Active unset if it was it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        static PlayGamesPlatform()
        {
            Engine.Resetting += () =>
            {
                if (Social.Active == instance) Social.Active = null;
                instance = null;
            };
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        readonly LocalPlayer player = new LocalPlayer();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public ILocalUser localUser { get { return player; } }

        public void ShowLeaderboardUI()
        {
            if (scores.Count == 0) Debug.Log("[Leaderboard] no scores");
            foreach (var pair in scores) Debug.Log("[Leaderboard] " + pair.Key + ": " + pair.Value);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = player.authenticated;
            if (ok && (!scores.TryGetValue(board, out long best) || score > best)) scores[board] = score;
            Engine.Later(() => callback?.Invoke(ok));
        }

        public void SignOut() { player.authenticated = false; }

        class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                Engine.Later(() =>
                {
                    authenticated = true;
                    callback?.Invoke(true);
                });
            }
        }
    }
}
