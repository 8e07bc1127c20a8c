// Stand-in for the Google Play Games plug-in (sign-in, leaderboards, saved games), a sign-in
// service that is not rebuilt. It is compiled with the game, as Unity compiles the plug-in's
// sources, since the plug-in pieces in src/GooglePlayGames belong to it. Sign-in succeeds for one
// local player; scores are kept in memory per leaderboard id, saved games per file name.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    /// <summary>
    /// Every callback in this stub runs at once, before the calling method returns, whereas the
    /// plug-in answers later, after the service replies.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        class User : ILocalUser
        {
            public string userName { get; set; }
            public string id { get; set; }
            public Texture2D image { get; } = new Texture2D(64, 64);
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("playgames: signed in as " + userName);
                if (callback != null) callback(true);
            }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public string formattedValue => value.ToString();
            public int rank { get; set; }
        }

        public const string LOCAL_ID = "local_player";
        public const string LOCAL_NAME = "Player";

        static PlayGamesPlatform sInstance;
        static readonly Dictionary<string, Dictionary<string, long>> sBoards = new Dictionary<string, Dictionary<string, long>>();
        static readonly Dictionary<string, string> sNames = new Dictionary<string, string>();

        readonly User mUser = new User { userName = LOCAL_NAME, id = LOCAL_ID };
        readonly SavedGameClient mSavedGame = new SavedGameClient();

        public static PlayGamesPlatform Instance => sInstance ?? (sInstance = new PlayGamesPlatform());

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>For the host and tests: forgets every score and every saved game.</summary>
        public static void ResetStandIn()
        {
            sBoards.Clear();
            sNames.Clear();
            SavedGameClient.sFiles.Clear();
        }

        /// <summary>For the host and tests: another player's score on a leaderboard.</summary>
        public static void AddOtherScore(string board, string userId, string userName, long score)
        {
            sNames[userId] = userName;
            Board(board)[userId] = score;
        }

        static Dictionary<string, long> Board(string id)
        {
            if (!sBoards.TryGetValue(id, out Dictionary<string, long> board)) sBoards[id] = board = new Dictionary<string, long>();
            return board;
        }

        public ILocalUser localUser => mUser;
        public ISavedGameClient SavedGame => mSavedGame;
        internal bool authenticated => mUser.authenticated;

        /// <summary>Keeps the best score of each player.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = mUser.authenticated;
            if (ok)
            {
                Dictionary<string, long> scores = Board(board);
                if (!scores.TryGetValue(mUser.id, out long old) || old < score) scores[mUser.id] = score;
                Console.WriteLine("playgames: score " + score + " posted to " + board);
            }
            if (callback != null) callback(ok);
        }

        /// <summary>
        /// Start, collection and time span are ignored and only the in-memory board is read, while
        /// the plug-in asks the service for that page, collection and span.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            List<KeyValuePair<string, long>> sorted = new List<KeyValuePair<string, long>>(Board(leaderboardId));
            sorted.Sort((a, b) => b.Value.CompareTo(a.Value));
            LeaderboardScoreData data = new LeaderboardScoreData();
            List<IScore> rows = new List<IScore>();
            for (int i = 0; i < sorted.Count; i++)
            {
                Score s = new Score { userID = sorted[i].Key, value = sorted[i].Value, rank = i + 1 };
                if (s.userID == mUser.id) data.PlayerScore = s;
                if (i < rowCount) rows.Add(s);
            }
            data.Scores = rows.ToArray();
            callback(data);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            IUserProfile[] users = new IUserProfile[userIDs.Length];
            for (int i = 0; i < userIDs.Length; i++)
            {
                if (userIDs[i] == mUser.id) users[i] = mUser;
                else users[i] = new User { id = userIDs[i], userName = sNames.TryGetValue(userIDs[i], out string n) ? n : userIDs[i] };
            }
            callback(users);
        }

        /// <summary>
        /// Only prints a line; the plug-in opens the leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI() { Console.WriteLine("playgames: leaderboard UI (all)"); }
        public void ShowLeaderboardUI(string leaderboardId) { Console.WriteLine("playgames: leaderboard UI " + leaderboardId); }
    }

    /// <summary>Saved games in memory; a file must be open to be read or committed.</summary>
    class SavedGameClient : ISavedGameClient
    {
        internal class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public bool IsOpen { get; set; }
            public string Description { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
            public DateTime LastModifiedTimestamp { get; set; }
            public byte[] mData = new byte[0];
        }

        internal static readonly Dictionary<string, Metadata> sFiles = new Dictionary<string, Metadata>();

        static Metadata Copy(Metadata m, bool open) => new Metadata
        {
            Filename = m.Filename, IsOpen = open, Description = m.Description,
            TotalTimePlayed = m.TotalTimePlayed, LastModifiedTimestamp = m.LastModifiedTimestamp
        };

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!PlayGamesPlatform.Instance.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (string.IsNullOrEmpty(filename))
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            if (!sFiles.TryGetValue(filename, out Metadata m))
                sFiles[filename] = m = new Metadata { Filename = filename, Description = string.Empty, LastModifiedTimestamp = DateTime.Now };
            callback(SavedGameRequestStatus.Success, Copy(m, true));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (metadata == null || !metadata.IsOpen || !sFiles.TryGetValue(metadata.Filename, out Metadata m))
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            completedCallback(SavedGameRequestStatus.Success, (byte[])m.mData.Clone());
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (metadata == null || !metadata.IsOpen || !sFiles.TryGetValue(metadata.Filename, out Metadata m))
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            m.mData = (byte[])updatedBinaryData.Clone();
            if (updateForMetadata.mDescription != null) m.Description = updateForMetadata.mDescription;
            if (updateForMetadata.mPlayedTime.HasValue) m.TotalTimePlayed = updateForMetadata.mPlayedTime.Value;
            m.LastModifiedTimestamp = DateTime.Now;
            Console.WriteLine("playgames: saved game " + m.Filename + " committed, " + m.mData.Length + " bytes, " + m.Description);
            callback(SavedGameRequestStatus.Success, Copy(m, false));
        }

        /// <summary>The player picks the file saved last; with none, the UI is closed.</summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            // No screen is shown and the title, count limit and create and delete options are
            // ignored; the plug-in lets the player choose.
            Console.WriteLine("playgames: select saved game UI: " + uiTitle);
            Metadata last = null;
            foreach (Metadata m in sFiles.Values)
                if (last == null || m.LastModifiedTimestamp >= last.LastModifiedTimestamp) last = m;
            if (last == null) callback(SelectUIStatus.UserClosedUI, null);
            else callback(SelectUIStatus.SavedGameSelected, Copy(last, false));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    using UnityEngine.SocialPlatforms;

    public class LeaderboardScoreData
    {
        public IScore[] Scores { get; internal set; }
        public IScore PlayerScore { get; internal set; }
    }

    public enum CommonStatusCodes { Success = 0, Error = 13 }
    public class PlayGamesClientConfiguration { }
    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    using System;

    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
    public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, InternalError = -1, TimeoutError = -2, AuthenticationError = -3, BadInputError = -4 }
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        bool IsOpen { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, GooglePlayGames.BasicApi.DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    public struct SavedGameMetadataUpdate
    {
        internal string mDescription;
        internal TimeSpan? mPlayedTime;

        public struct Builder
        {
            string mDescription;
            TimeSpan? mPlayedTime;

            public Builder WithUpdatedDescription(string description)
            {
                mDescription = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                mPlayedTime = newPlayedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate { mDescription = mDescription, mPlayedTime = mPlayedTime };
        }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames
{
    public interface TokenClient { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class GoogleApiClient { }
    public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
