/*
 * Holds the app's fixed settings in one static class: build switches, app identity and store
 * links, ad network keys, leaderboard IDs, popup text and notification text. ADInfo reads
 * UNITY_PLACEMENTID and IgaManager reads IGA_ADSPACEKEY. Const members are copied into each caller
 * when it is built, so changing one means rebuilding its users. The two arrays are static
 * readonly: their references are fixed, but their elements can still be assigned at run time.
 */
using UnityEngine;

/// <summary>
/// Being static, the class can't be created or inherited, so every member is read as MyConst.Name.
/// </summary>
public static class MyConst
{
    //공통
    public const bool mbDebugPrint = false;
    /// <summary>
    /// These switches are const, so a branch on one is settled when the code is built, and the
    /// other side is dead for that build.
    /// </summary>
    public const bool mbForGrade = false;
    public const bool USE_SAVED_GAMES = true;
    public const bool IS_MULTIPLAY_GAME = false;

    //앱정보
    public const string APP_NAME = "Bubble Witch PangPang";
    /// <summary>
    /// The web and mobile store links below repeat this package ID as literal text, so renaming the
    /// package means editing them as well.
    /// </summary>
    public const string PACKAGE_NAME = "kr.lannonia.bubblewitchpang";
    public const string COMPANY = "LannoNia";
    public const int VERSION = 100;

    public const string URL_NOTICE = "https://settings.example/notice/903";
    public const string URL_ADSETTING = "https://settings.example/ad/903";

    /// <summary>
    /// The web form opens in a browser, while the market-scheme forms below are handled by the
    /// store app on Android.
    /// </summary>
    public const string URL_MARKET_WEB = "https://play.google.com/store/apps/details?id=kr.lannonia.bubblewitchpang";
    public const string URL_MARKET_MOBILE = "market://details?id=kr.lannonia.bubblewitchpang";
    /// <summary>
    /// Points at the publisher listing rather than one app, so it does not change with the package
    /// name.
    /// </summary>
    public const string URL_MARKET_PUBLISHER = "market://dev?id=LannoNia";

    //공유
    public const string EMAIL_ADDRESS = "developer@mail.example";
    public const string EMAIL_SUBJECT = "Mail to Developer";

    //Google
    public static readonly string[] GOOGLE_LEADERBOARD_WEEK = new string[]  {
                                                                            string.Empty,       
                                                                            string.Empty
                                                                            };

    /// <summary>
    /// Holds 45 entries, with the one ending in 01 at index 0, so index n holds the ID ending in
    /// n+1 and index 44 is the last; any index outside 0 to 44 throws IndexOutOfRangeException.
    /// </summary>
    public static readonly string[] GOOGLE_LEADERBOARD_LEVELS = new string[]  {
                                                                            "YOUR_LEADERBOARD_ID_01",
                                                                            "YOUR_LEADERBOARD_ID_02",
                                                                            "YOUR_LEADERBOARD_ID_03",
                                                                            "YOUR_LEADERBOARD_ID_04",
                                                                            "YOUR_LEADERBOARD_ID_05",
                                                                            "YOUR_LEADERBOARD_ID_06",
                                                                            "YOUR_LEADERBOARD_ID_07",
                                                                            "YOUR_LEADERBOARD_ID_08",
                                                                            "YOUR_LEADERBOARD_ID_09",
                                                                            "YOUR_LEADERBOARD_ID_10",
                                                                            "YOUR_LEADERBOARD_ID_11",
                                                                            "YOUR_LEADERBOARD_ID_12",
                                                                            "YOUR_LEADERBOARD_ID_13",
                                                                            "YOUR_LEADERBOARD_ID_14",
                                                                            "YOUR_LEADERBOARD_ID_15",
                                                                            "YOUR_LEADERBOARD_ID_16",
                                                                            "YOUR_LEADERBOARD_ID_17",
                                                                            "YOUR_LEADERBOARD_ID_18",
                                                                            "YOUR_LEADERBOARD_ID_19",
                                                                            "YOUR_LEADERBOARD_ID_20",
                                                                            "YOUR_LEADERBOARD_ID_21",
                                                                            "YOUR_LEADERBOARD_ID_22",
                                                                            "YOUR_LEADERBOARD_ID_23",
                                                                            "YOUR_LEADERBOARD_ID_24",
                                                                            "YOUR_LEADERBOARD_ID_25",
                                                                            "YOUR_LEADERBOARD_ID_26",
                                                                            "YOUR_LEADERBOARD_ID_27",
                                                                            "YOUR_LEADERBOARD_ID_28",
                                                                            "YOUR_LEADERBOARD_ID_29",
                                                                            "YOUR_LEADERBOARD_ID_30",
                                                                            "YOUR_LEADERBOARD_ID_31",
                                                                            "YOUR_LEADERBOARD_ID_32",
                                                                            "YOUR_LEADERBOARD_ID_33",
                                                                            "YOUR_LEADERBOARD_ID_34",
                                                                            "YOUR_LEADERBOARD_ID_35",
                                                                            "YOUR_LEADERBOARD_ID_36",
                                                                            "YOUR_LEADERBOARD_ID_37",
                                                                            "YOUR_LEADERBOARD_ID_38",
                                                                            "YOUR_LEADERBOARD_ID_39",
                                                                            "YOUR_LEADERBOARD_ID_40",
                                                                            "YOUR_LEADERBOARD_ID_41",
                                                                            "YOUR_LEADERBOARD_ID_42",
                                                                            "YOUR_LEADERBOARD_ID_43",
                                                                            "YOUR_LEADERBOARD_ID_44",
                                                                            "YOUR_LEADERBOARD_ID_45"
                                                                            };

    /// <summary>
    /// Kept apart from the 45-entry array, so it is reached by name rather than by index.
    /// </summary>
    public const string GOOGLE_LEADERBOARD_UNIFIED = "YOUR_LEADERBOARD_ID_UNIFIED";

    // IgaWorks
    public const string IGA_APPKEY = "YOUR_IGA_APPKEY";
    public const string IGA_HASHKEY = "YOUR_IGA_HASHKEY";
    /// <summary>
    /// IgaManager.ShowPromtion passes this to Promotion.showAD to choose the ad space that is
    /// shown.
    /// </summary>
    public const string IGA_ADSPACEKEY = "adspace";

    // TNK
    public const string TNK_ID = "YOUR_TNK_ID";
    /// <summary>
    /// Each logic ID is a distinct string, so the three TNK calls stay apart from one another.
    /// </summary>
    public const string TNK_LOGICID_INTER = "inter_1";
    public const string TNK_LOGICID_VIDEO = "video_1";
    public const string TNK_LOGICID_EXIT = "on_exit";

    // ADMOB
    public const string ADMOB_ID = "";
    public const string ADMOB_REWARD_ID = "YOUR_ADMOB_REWARD_ID";

    // UNITY
    public const string UNITY_ID = "YOUR_UNITY_GAME_ID";
    /// <summary>
    /// ADInfo uses this one value for both IsReady and Show, so readiness is always checked for the
    /// same placement that is then shown.
    /// </summary>
    public const string UNITY_PLACEMENTID = "rewardedVideo";

    //팝업
    public const string TITLE_EXIT = "정말 종료 하시겠습니까?";
    public const string TITLE_GO_MAIN = "GO TO MAIN";
    /// <summary>
    /// Starts with an apostrophe and ends in a newline, so any text added after it lands on its own
    /// line.
    /// </summary>
    public const string TITLE_SHARE = "'Amazing game !! play with me ~^^\n";
    public const string TXT_OK = "나갈거야!";
    /// <summary>
    /// The newline splits this label over two lines wherever a Text shows it.
    /// </summary>
    public const string TXT_CANCEL = "아냐!\n실수야!";

    //로컬푸시
    public const string ALARM_MESSAGE1 = "Would you like to challenge the best witch now?";
    /// <summary>
    /// Plain English text, unlike the Korean popup strings above.
    /// </summary>
    public const string ALARM_MESSAGE2 = "Heart is fully charged.";

}
