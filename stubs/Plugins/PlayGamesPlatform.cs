// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): signs in and prints what it receives.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        readonly ILocalUser user = new PlayGamesLocalUser();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            StubEngine.Engine.Print("play games: achievement " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
            if (callback != null) callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            StubEngine.Engine.Print("play games: score " + score + " to " + board);
            if (callback != null) callback(true);
        }

        public void ShowAchievementsUI() { StubEngine.Engine.Print("play games: achievements opened"); }
        public void ShowLeaderboardUI() { StubEngine.Engine.Print("play games: leaderboard opened"); }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        /// <summary>
        /// Reports sign-in success at once without contacting any service, unlike the real plugin,
        /// whose sign-in can fail and report false.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            StubEngine.Engine.Print("play games: signed in");
            if (callback != null) callback(true);
        }
    }
}
