/*
 * Keeps the player's progress in one PlayerData object and moves it to and from Google Play Games
 * saved-game slots as BinaryFormatter bytes. Each operation is a chain of callbacks: a slot is
 * opened with automatic conflict resolution, then read or committed, and the last callback
 * replaces data, shows a UModule toast or quits the app. Loading, saving, resetting and
 * save-and-quit share the same open step and differ only in the callback passed to it. Loading
 * goes through PlayerDataBinder, so only the player-data types are accepted.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


/// <summary>
/// BinaryFormatter writes fields, so the hidden backing fields of these auto-properties plus
/// listWeekMoney are what end up in the saved bytes. Renaming or removing a property changes that
/// field set and can stop older saves from loading.
/// </summary>
[System.Serializable]
public class PlayerData
{
	public int version { get; set; }

	public long stageMoney { get; set; }
	public int userLevel { get; set; }
    public int userNameIndex { get; set; }
	public long userWealth { get; set; }
	public long userBestWealth { get; set; }
	public long userBestScore { get; set; }
	public long userStartMoney { get; set; }
	public int userWinRowCount { get; set; }
	public int aiLevel { get; set; }
	public int aiDisplayLevel { get; set; }
	public long aiMoney { get; set; }
	public long aiStartMoney { get; set; }

    public long playCount { get; set; }
    public long winCount { get; set; }
	public long winPerfectCount { get; set; }
	public long behindWinCount { get; set; }
	public long behindLoseCount { get; set; }
	public long totalWinScore { get; set; }
	public long totalLoseScore { get; set; }
	public long godoriCount { get; set; }
	public long hongdanCount { get; set; }
	public long chungdanCount { get; set; }
	public long chodanCount { get; set; }
	public string startDate { get; set; }

	List<string> listWeekMoney = new List<string>();
	public List<string> weekMoney
	{
		get {return listWeekMoney;}
		set {listWeekMoney = value;}
	}


	/// <summary>
	/// MemberwiseClone copies field values only, so the copy and the original share the same
	/// week-money list object.
	/// </summary>
	public PlayerData ShallowCopy()
	{
		return (PlayerData)this.MemberwiseClone();
	}
}

// 저장 데이타 역직렬화 시 허용된 타입만 로드
public class PlayerDataBinder : SerializationBinder
{
    /// <summary>
    /// Called for every type named in the stream, root object included. The List&lt;string&gt; name
    /// carries the element type's assembly and version after this prefix, so matching on the prefix
    /// accepts it without pinning a version. Any other name throws, which aborts Deserialize in
    /// ByteArrayToClass.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(PlayerData).FullName)
            return typeof(PlayerData);
        if (typeName == typeof(string).FullName)
            return typeof(string);
        if (typeName == typeof(string[]).FullName)
            return typeof(string[]);
        if (typeName != null && typeName.StartsWith("System.Collections.Generic.List`1[[System.String,"))
            return typeof(List<string>);
        throw new SerializationException("Unexpected type in saved data: " + typeName);
    }
}


public class MySavedGame : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake to run; every lookup elsewhere goes through this field.
    /// </summary>
    public static MySavedGame Instance = null; //유니티 싱글톤 패턴!

    //현재 상태 데이터
    public PlayerData  data;

    private float beginTime; //게임 시작 시간 기록

    /// <summary>
    /// The first instance survives scene loads and records its start time; any later copy destroys
    /// its own GameObject.
    /// </summary>
    void Awake ()
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        if (null == Instance)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            beginTime = Time.time;
        }
        else if (Instance != this)
            Destroy(gameObject);
    }

    /// <summary>
    /// The fresh object has zero, null or empty-list fields apart from userLevel 1, and this is
    /// exactly what the reset path writes back to the slot.
    /// </summary>
    public void InitFirst(){
        data = new PlayerData();

        data.userLevel = 1;
    }

    //저장된 데이타로 초기화
    public void InitWithSavedGame(byte[] savedData){
        // Resetting first means that if ByteArrayToClass throws, data is left at fresh defaults
        // instead of the previous state.
        InitFirst ();
        data = ByteArrayToClass (savedData);
    }

    public PlayerData GetLoadData(){
        return data;
    }

    public void ShowSelectSavedGame() {
        // Up to five slots are listed. Creating a new slot from the UI is off and deleting is on.
        uint maxNumToDisplay = 5;
        bool allowCreateNew = false;
        bool allowDelete = true;

        // The cast throws InvalidCastException if Social.Active is not the Play Games platform.
        ISavedGameClient savedGameClient = ((PlayGamesPlatform)Social.Active).SavedGame;
        savedGameClient.ShowSelectSavedGameUI("Select Saved Game",
            maxNumToDisplay,
            allowCreateNew,
            allowDelete,
            OnSavedGameSelected);

    }


    public void OnSavedGameSelected ( SelectUIStatus status, ISavedGameMetadata game){
        // Any other status, such as the player backing out, does nothing.
        if (status == SelectUIStatus.SavedGameSelected) {
            OpenForLoad(game.Filename);
        } else {
        }
    }

    /// 파일에서 로드
    public void OpenForLoad(string filename) {
        Debug.Log("Start OpenForLoad");

        ISavedGameClient savedGameClient = ((PlayGamesPlatform)Social.Active).SavedGame;
        // Data comes from the cache when possible, otherwise the network. Conflicting versions are
        // resolved by played time, which every commit in this class sets to the same value.
        savedGameClient.OpenWithAutomaticConflictResolution(filename,
            DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime,
            OnSavedGameOpenedForLoad);
    }

    // 파일 오픈 후 성공하면 데이타 읽기, 실패하면 메세지 표시
    public void OnSavedGameOpenedForLoad(SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success) {
            Debug.Log("Saved Game Open Success !! Start Load.");
            LoadGameData(game);
        } else {
            // Auth, internal and timeout errors share a retry message, and bad input is reported
            // as no saved data. Any other status is silent.
            switch (status){
            case SavedGameRequestStatus.AuthenticationError:
                    UModule.instance.ShowToast("데이터 로드에 실패하였습니다.\n잠시 뒤에 다시 시도해 주세요.");
                    break;
            case SavedGameRequestStatus.InternalError:
                    UModule.instance.ShowToast("데이터 로드에 실패하였습니다.\n잠시 뒤에 다시 시도해 주세요.");
                    break;
            case SavedGameRequestStatus.TimeoutError:
                    UModule.instance.ShowToast("데이터 로드에 실패하였습니다.\n잠시 뒤에 다시 시도해 주세요.");
                    break;
            case SavedGameRequestStatus.BadInputError:
                    UModule.instance.ShowToast("저장된 데이타가 없습니다.");
                    break;
            default:
                    break;
            }

        }
    }

    // 파일에서 읽기
    private  void LoadGameData(ISavedGameMetadata game) {

        ISavedGameClient savedGameClient = ((PlayGamesPlatform)Social.Active).SavedGame;
        savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
    }

    // 파일 읽은 후 데이타가 없거나 실패하면 메세지 표시
    public void OnSavedGameDataRead (SavedGameRequestStatus status, byte[] _data) {
        if (status == SavedGameRequestStatus.Success) {
            // An empty payload leaves data unchanged and shows the no-data toast.
            if (_data.Length > 0) {
                InitWithSavedGame(_data);
            }else{
                UModule.instance.ShowToast("저장된 데이타가 없습니다.");
            }
        }else{
            UModule.instance.ShowToast("데이터 로드에 실패하였습니다.\n잠시 뒤에 다시 시도해 주세요.");
        }

    }
        


    public void OpenForSave(string filename) {
        Debug.Log("Start OpenForSave");

        // When not signed in, the call returns without any message and nothing is saved.
        if(!Social.localUser.authenticated)
            return;

        ISavedGameClient savedGameClient = ((PlayGamesPlatform)Social.Active).SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution(filename,
            DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime,
            OnSavedGameOpenedForSave);
    }

    public void OpenForDelete(string filename) {

        if(!Social.localUser.authenticated)
            return;
        ISavedGameClient savedGameClient = ((PlayGamesPlatform)Social.Active).SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution(filename,
            DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime,
            OnSavedGameOpenedForDelete);
    }

    public void OpenForSaveAndQuit(string filename) {

        // Without sign-in the app quits with no save. From here on, the app quits on every path:
        // failed open, failed commit or successful commit.
        if(!Social.localUser.authenticated) {
            Application.Quit(); 
            return;
        }
        
        ISavedGameClient savedGameClient = ((PlayGamesPlatform)Social.Active).SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution(filename,
                                                            DataSource.ReadCacheOrNetwork,
                                                            ConflictResolutionStrategy.UseLongestPlaytime,
                                                            OnSavedGameOpenedForSaveAndQuit);
        Debug.Log("SaveWithState : OpenForSaveAndQuit : " + Time.time);
    }

    public void OnSavedGameOpenedForSave(SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success) {
            // data is serialized when the slot finishes opening, so any changes made between
            // OpenForSave and this callback are included.
            SaveGame(game, ClassToByteArray(data), GetTotalPlayTime());
        } else {
            // handle error
            Debug.Log("Open Fail For Save !!");
        }
    }

    // 파일이 열리면 초기 데이타로 덮어써서 초기화
    public void OnSavedGameOpenedForDelete(SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success) {
            if(data == null)
                data = new PlayerData ();
            // Replaces data, the in-memory progress, with defaults before serializing, so a reset
            // clears local state as well as the slot.
            InitFirst ();

            DeleteSavedGame(game, ClassToByteArray (data), GetTotalPlayTime());
        } else {
            // handle error
            Debug.Log("Open Fail For Save !!");
        }
    }

    public void OnSavedGameOpenedForSaveAndQuit(SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success) {
            Debug.Log("Save Game Call And Quit!!");
            Debug.Log("SaveWithState : OnSavedGameOpenedForSaveAndQuit : " + Time.time);
            SaveGameForQuit(game, ClassToByteArray(data), GetTotalPlayTime());
        } else {
            Application.Quit();
            Debug.Log("SaveWithState : OnSavedGameOpenedForSaveAndQuit : Quit : " + Time.time);
        }

    }
        

    public void SaveGame(ISavedGameMetadata game, byte[] savedData,
        TimeSpan totalPlaytime) {
        ISavedGameClient savedGameClient = ((PlayGamesPlatform)Social.Active).SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder ();
        // DateTime.Now puts device local time into the slot description.
        builder = builder.WithUpdatedPlayedTime(totalPlaytime)
            .WithUpdatedDescription("Saved game at " + DateTime.Now);

        SavedGameMetadataUpdate updatedMetadata = builder.Build();

        savedGameClient.CommitUpdate (game, updatedMetadata, savedData, OnSavedGameWritten);
    }

    // 파일 쓰기가 끝나면 결과 메세지 표시
    public void OnSavedGameWritten (SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success) {
            UModule.instance.ShowToast("서버에 안전하게 저장되었습니다.");
        } else {
            UModule.instance.ShowToast("저장에 실패하였습니다. 잠시 뒤에 다시 시도해 주세요.");
        }
    }

    /// <summary>
    /// Same metadata as SaveGame, but it completes in OnSavedGameWrittenQuit, which shows no toast.
    /// </summary>
    public void SaveGameForQuit(ISavedGameMetadata game, byte[] savedData,
        TimeSpan totalPlaytime) {
        ISavedGameClient savedGameClient = ((PlayGamesPlatform)Social.Active).SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder ();
        builder = builder.WithUpdatedPlayedTime(totalPlaytime)
            .WithUpdatedDescription("Saved game at " + DateTime.Now);

        SavedGameMetadataUpdate updatedMetadata = builder.Build();

        savedGameClient.CommitUpdate (game, updatedMetadata, savedData, OnSavedGameWrittenQuit);
        Debug.Log("SaveWithState : SaveGameForQuit : " + Time.time);
    }

    // 파일 쓰기 끝나면 앱 종료
    public void OnSavedGameWrittenQuit (SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success) {
            Debug.Log("SaveWithState : OnSavedGameWrittenQuit : Success : " + Time.time);
        } else {
            Debug.Log("SaveWithState : OnSavedGameWrittenQuit : Fail : " + Time.time);
        }
        // Quits whatever the commit result, so a failed save only shows in the log.
        Application.Quit();
    }


    //클래스틀 ByteArray로
    public byte[] ClassToByteArray (PlayerData player1){
        // The whole object graph reachable from player1 is written, including the week-money list.
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream  stream = new MemoryStream();
        bf.Serialize(stream, player1);
        stream.Seek(0,SeekOrigin.Begin);
        return stream.ToArray();
    }

    //ByteArray를 클래스로
    public PlayerData ByteArrayToClass (byte[] savedData){
        Debug.Log("ByteArrayToClass ========================================("+savedData.Length+")");        

        MemoryStream stream = new MemoryStream(savedData);
        BinaryFormatter bf = new BinaryFormatter();
        // The binder must be set before Deserialize so every type in the stream is checked against
        // PlayerDataBinder.
        bf.Binder = new PlayerDataBinder();
        stream.Seek(0,SeekOrigin.Begin);
        Debug.Log("Before Deserialize");
        // The cast throws if the root object is a string or list, which the binder would still let
        // through.
        PlayerData player1 =  (PlayerData)bf.Deserialize(stream);
        stream.Close();
        return player1;
    }

    public static bool showReviewPop = false;
    private static long stageMoney = 0;
    private static long winningTip = 0;

	/// <summary>
	/// TimeSpan(0,0,100) is 0 hours, 0 minutes and 100 seconds, so every commit records 1 minute 40
	/// seconds of play.
	/// </summary>
	public TimeSpan GetTotalPlayTime(){
		return new TimeSpan(0,0,100);
	}

    /// <summary>
    /// The slot is not removed. It is overwritten with the default PlayerData bytes built in
    /// OnSavedGameOpenedForDelete.
    /// </summary>
    public void DeleteSavedGame(ISavedGameMetadata game, byte[] savedData,
                               TimeSpan totalPlaytime) {
        ISavedGameClient savedGameClient = ((PlayGamesPlatform)Social.Active).SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder ();
        builder = builder.WithUpdatedPlayedTime(totalPlaytime)
            .WithUpdatedDescription("Saved game at " + DateTime.Now);

        SavedGameMetadataUpdate updatedMetadata = builder.Build();

        savedGameClient.CommitUpdate (game, updatedMetadata, savedData, OnSavedGameWrittenUpdate);
    }

    // 초기화 쓰기가 끝나면 결과 메세지 표시
    public void OnSavedGameWrittenUpdate (SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success) {
            UModule.instance.ShowToast("구글에 저장된 데이터를 초기화 하였습니다.");
        } else {
            UModule.instance.ShowToast("초기화에 실패하였습니다. 잠시 뒤에 다시 시도해 주세요.");
        }
    }


}
