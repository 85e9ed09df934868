// Stand-in for the Play Games services plug-in. Activate makes it the Social platform; sign-in
// always succeeds for a local player; each leaderboard keeps its best score in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;

        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        bool signedIn;

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        internal static void Reset()
        {
            instance = null;
        }

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public ILocalUser localUser => this;

        public bool authenticated => signedIn;

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Debug.Log("Play Games: signed in");
            callback(true);
        }

        /// <summary>
        /// The real plug-in submits the score to the service. This stub only keeps a higher score
        /// and always reports success.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!bestScores.TryGetValue(board, out long best) || score > best)
                bestScores[board] = score;
            callback(true);
        }

        public void LoadScores(string board, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            Debug.Log("Play Games: scores asked of " + board);
            callback(new LeaderboardScoreData(bestScores.TryGetValue(board, out long best) ? new Score(best) : null));
        }

        /// <summary>
        /// The real plug-in opens its leaderboard screen here. This stub only logs.
        /// </summary>
        public void ShowLeaderboardUI(string board)
        {
            Debug.Log("Leaderboard " + board + ": " + (bestScores.TryGetValue(board, out long best) ? "best score " + best : "no score"));
        }

        class Score : IScore
        {
            public Score(long value)
            {
                this.value = value;
            }

            public long value { get; }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        PlayerCentered
    }

    public enum LeaderboardCollection
    {
        Public
    }

    public enum LeaderboardTimeSpan
    {
        AllTime
    }

    public class LeaderboardScoreData
    {
        public LeaderboardScoreData(IScore playerScore)
        {
            PlayerScore = playerScore;
        }

        public IScore PlayerScore { get; }
    }
}
