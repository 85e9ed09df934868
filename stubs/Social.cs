// Stand-in for the Unity engine's Social API: the active platform, its local user and scores.
// Before a platform is activated, sign-in fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);
    }

    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get => active ?? (active = new NoPlatform());
            set => active = value;
        }

        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        class NoPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;

            public bool authenticated => false;

            public void Authenticate(Action<bool> callback)
            {
                callback(false);
            }

            /// <summary>
            /// Every score report fails here and no score is kept. In Unity, the active platform
            /// sends the score to its board.
            /// </summary>
            public void ReportScore(long score, string board, Action<bool> callback)
            {
                callback(false);
            }
        }
    }
}
