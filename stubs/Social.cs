// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms*): a local player
// that signs in at once (no account service here) and an in-memory record of reported achievements.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Named only by a using directive in the scripts; nothing calls it.</summary>
    public class GameCenterPlatform { }
}

namespace UnityEngine
{
    public static class Social
    {
        internal static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static ILocalUser localUser { get; internal set; } = new LocalUser();

        /// <summary>Records the progress and answers true while signed in; answers false otherwise.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (localUser.authenticated) achievements[achievementID] = progress;
            callback(localUser.authenticated);
        }

        /// <summary>Prints the recorded achievements with their progress.</summary>
        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements:");
            foreach (KeyValuePair<string, double> achievement in achievements)
                Console.WriteLine("  " + achievement.Key + " " + achievement.Value + "%");
        }
    }
}
