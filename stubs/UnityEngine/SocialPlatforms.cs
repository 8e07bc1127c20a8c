// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): the
// interfaces that a platform such as Play Games fills in, and Social, which passes each call to
// Social.Active. Until a plug-in activates itself, Social.Active is a plain local platform whose
// user is not signed in: sign-in and reports answer false, loads answer empty.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        string formattedValue { get; }
        int rank { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ShowLeaderboardUI();
    }

    /// <summary>The platform in place before a plug-in activates itself; no one is signed in.</summary>
    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public string userName => string.Empty;
        public string id => string.Empty;
        public Texture2D image => null;
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
        public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) => callback(new IUserProfile[0]);
        public void ShowLeaderboardUI() { }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) => Active.LoadUsers(userIDs, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
