/*
 * Wraps Play Games as a lazily created singleton whose constructor activates the platform and
 * starts sign-in. Leaderboard and saved-game requests are asynchronous: their callbacks fill the
 * public fields rankTop, rankUser, pData and strPlayTime, and only then call SendMessage on the
 * given target with the given method name, so the receiver should read the fields in that method.
 * Saving takes two calls: OpenForSave keeps the opened save in mGame, and ConfirmSave writes
 * MySavedGame's data into it with the summed level play time. On a failed open or read, a toast is
 * shown and no message is sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Play Games for the game: signs in when first made, posts and loads leaderboard scores, and
/// opens the cloud save for HistoryManager. Replies come back by SendMessage to the target.
/// </summary>
public class MyGoogle
{
    private const string SAVED_GAME_NAME = "SavedGame";
    private const int RANK_COUNT = 10;

    static MyGoogle instance;
    public static MyGoogle Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MyGoogle();
            }

            return instance;
        }
    }

    public List<S_Rank> rankTop = new List<S_Rank>();
    public S_Rank rankUser;

    // 클라우드에서 읽은 데이터와 그 총 놀이 시간
    public PlayerData pData;
    public string strPlayTime = string.Empty;

    /// <summary>
    /// Whole minutes from UpdateTotalPlayTimeMinutes, which ConfirmSave passes to SaveGame as the
    /// played time.
    /// </summary>
    private int miTotalPlayMinutes = 0;
    /// <summary>
    /// Set only by a successful OpenForSave; ConfirmSave writes into it, so it must follow one.
    /// </summary>
    private ISavedGameMetadata mGame;

    private MyGoogle()
    {
        // Activation comes before Authenticate; the sign-in result is only logged, and
        // CompleteAuth reports it later.
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool _success) => { Debug.Log("Google Login : " + _success); });
    }

    public bool CompleteAuth()
    {
        return Social.localUser.authenticated;
    }

    public string PlayerDisplayName
    {
        get { return Social.localUser.userName; }
    }

    public string PlayerID
    {
        get { return Social.localUser.id; }
    }

    public void SetLeaderboard(string _id, long _score)
    {
        Social.ReportScore(_score, _id, (bool _success) => { Debug.Log("SetLeaderboard " + _id + " : " + _success); });
    }

    /// <summary>
    /// Loads the top ten of the leaderboard with the players' names into rankTop, and the player's
    /// own entry into rankUser, then sends _method to _target.
    /// </summary>
    public void GetRankTen(string _id, GameObject _target, string _method)
    {
        PlayGamesPlatform.Instance.LoadScores(_id, LeaderboardStart.TopScores, RANK_COUNT, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (LeaderboardScoreData _data) =>
        {
            IScore[] scores = _data.Scores;
            // User IDs are collected in score order so that LoadUsers resolves names and images
            // for the same entries.
            string[] ids = new string[scores.Length];
            for (int i = 0; i < scores.Length; i++)
            {
                ids[i] = scores[i].userID;
            }

            Social.LoadUsers(ids, (IUserProfile[] _users) =>
            {
                rankTop.Clear();
                for (int i = 0; i < scores.Length; i++)
                {
                    // Users are matched to scores by position, so this relies on LoadUsers
                    // returning one profile per ID in the order given.
                    rankTop.Add(new S_Rank(_users[i].image, scores[i].rank, _users[i].userName, scores[i].formattedValue));
                }

                IScore mine = _data.PlayerScore;
                // A player with no leaderboard entry is shown with rank 0 and score "0".
                if (null == mine)
                {
                    rankUser = new S_Rank(Social.localUser.image, 0, PlayerDisplayName, "0");
                }
                else
                {
                    rankUser = new S_Rank(Social.localUser.image, mine.rank, PlayerDisplayName, mine.formattedValue);
                }

                // The message goes out only after both the scores and the user profiles have
                // loaded.
                _target.SendMessage(_method);
            });
        });
    }

    public void OpenLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }

    public void OpenLeaderBoard(string _id)
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(_id);
    }

    /// <summary>
    /// 레벨별 기록 시간(초)의 합을 분으로
    /// </summary>
    public void UpdateTotalPlayTimeMinutes()
    {
        int seconds = 0;
        foreach (int time in DataManager.LevelPlayTimes)
        {
            seconds += time;
        }
        // Integer division drops the remainder: 150 seconds across all levels gives 2 minutes.
        miTotalPlayMinutes = seconds / 60;
    }

    public int GetTotalPlayMinutes()
    {
        return miTotalPlayMinutes;
    }

    string GetPlayTimeText(TimeSpan _time)
    {
        // Whole hours from the total, plus the leftover minutes: 125 minutes played gives 2 and 5.
        return string.Format("{0}시간 {1}분", (int)_time.TotalHours, _time.Minutes);
    }

    /// <summary>
    /// Opens and reads the cloud save into pData and strPlayTime, then sends _method to _target.
    /// </summary>
    public void OpenForLoad(GameObject _target, string _method)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // When the cloud holds conflicting versions, the one with the longest played time is kept.
        savedGameClient.OpenWithAutomaticConflictResolution(SAVED_GAME_NAME, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (SavedGameRequestStatus _status, ISavedGameMetadata _game) =>
        {
            if (_status != SavedGameRequestStatus.Success)
            {
                UModule.instance.ShowToast("데이터 로드에 실패하였습니다.\n잠시 뒤에 다시 시도해 주세요.");
                return;
            }

            // strPlayTime is set before the read, so it already holds this save's time even if the
            // read then fails.
            strPlayTime = GetPlayTimeText(_game.TotalTimePlayed);
            savedGameClient.ReadBinaryData(_game, (SavedGameRequestStatus _readStatus, byte[] _data) =>
            {
                // A failed read or an empty save shows a toast and sends no message, leaving pData
                // as it was.
                if (_readStatus != SavedGameRequestStatus.Success || _data.Length <= 0)
                {
                    UModule.instance.ShowToast("저장된 데이타가 없습니다.");
                    return;
                }

                pData = MySavedGame.Instance.ByteArrayToClass(_data);
                _target.SendMessage(_method);
            });
        });
    }

    /// <summary>
    /// Opens the cloud save for ConfirmSave and sets strPlayTime, then sends _method to _target.
    /// </summary>
    public void OpenForSave(GameObject _target, string _method)
    {
        // The total is recomputed first, so ConfirmSave uses the current level times.
        UpdateTotalPlayTimeMinutes();

        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(SAVED_GAME_NAME, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (SavedGameRequestStatus _status, ISavedGameMetadata _game) =>
        {
            if (_status != SavedGameRequestStatus.Success)
            {
                UModule.instance.ShowToast("저장에 실패하였습니다. 잠시 뒤에 다시 시도해 주세요.");
                return;
            }

            mGame = _game;
            strPlayTime = GetPlayTimeText(_game.TotalTimePlayed);
            _target.SendMessage(_method);
        });
    }

    public void ConfirmSave()
    {
        MySavedGame savedGame = MySavedGame.Instance;
        // If there is no data yet, InitFirst fills it in before it is serialized.
        if (null == savedGame.data)
        {
            savedGame.InitFirst();
        }
        savedGame.SaveGame(mGame, savedGame.ClassToByteArray(savedGame.data), TimeSpan.FromMinutes(miTotalPlayMinutes));
    }

    public void ReplaceDataBySavedGames()
    {
        // pData holds whatever the latest successful OpenForLoad read.
        MySavedGame.Instance.data = pData;
    }
}
