// Part of the plain stand-in for the Unity engine: Social as a plain sign-in/leaderboard stand-in that records what it was asked.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                EngineHost.Record("leaderboard", "signed in");
                callback(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();
        public static void ShowLeaderboardUI() { EngineHost.Record("leaderboard", "shown"); }
    }
}
