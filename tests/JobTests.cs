// One short test a job of ../shared/JOBS.md, through the example host's scenes and frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using GooglePlayGames;
using halloween;
using Xunit;

/// <summary>
/// Each test starts the game through World (Boot, Start or Round), drives it with Host frames and
/// World.Do commands, and checks scene names, UI text, saved PlayerPrefs and the printed output.
/// </summary>
public class JobTests
{
    [Fact]
    public void J01_Boot_sets_up_loads_and_goes_to_intro_then_title()
    {
        // A fresh boot, and one frame is enough for the start-up calls checked below to be
        // printed.
        World.Boot();
        Host.Step(1);
        string boot = World.Output();
        Assert.Contains("igaworks: Common.startSession()", boot);
        Assert.Contains("android: new android.content.Intent()", boot);
        // 86400000 = 24 × 60 × 60 × 1000, one day in milliseconds, so alarm 107 repeats daily.
        Assert.Contains("NativePlugin.setAlarmRepeat(Would you like to challenge the best witch now?, 107, 86400000)", boot);
        Assert.Contains("NativePlugin.removeAlarm(103)", boot);
        Assert.Contains("igaworks: Promotion.showAD(adspace)", boot);
        // The first quest's date is stored as DateTime.ToBinary text, and a fresh boot stamps it
        // with today.
        Assert.Equal(DateTime.Now.Date, DateTime.FromBinary(long.Parse(DataManager.quests[0].strDate)).Date);

        Text loading = World.Find<Text>("Loading");
        var shown = new System.Collections.Generic.List<string>();
        // Records the loading label frame by frame while Common loads, and the 200-frame cap stops
        // a stalled load from looping forever.
        for (int i = 0; i < 200 && Engine.sceneName == "Common"; i++)
        {
            shown.Add(loading.text);
            Host.Step(1);
        }
        // The label must start at 0% and reach 100% before the scene changes to Intro.
        Assert.Equal("0%", shown[0]);
        Assert.Equal("100%", shown[shown.Count - 1]);
        Assert.Equal("Intro", Engine.sceneName);
        // A fresh install saves five hearts, and each PlayerPrefs line is the key, a tab, then the
        // value.
        Assert.Contains("miHeart\t5", File.ReadAllText(Path.Combine(World.DataDir, "PlayerPrefs.txt")));

        // A coin count saved before the restart must survive a second boot over the same data
        // folder.
        DataManager.miCoin = 42;
        DataManager.Instance.Save();
        World.Boot(World.DataDir);
        // With no network the second boot shows no promotion ad, and two seconds later it is on
        // Title rather than Intro.
        Application.internetReachability = NetworkReachability.NotReachable;
        Host.Wait(2f);
        Assert.DoesNotContain("showAD", World.Output());
        Assert.Equal("Title", Engine.sceneName);
        Assert.Equal(42, DataManager.miCoin);
    }

    [Fact]
    public void J02_Intro_plays_its_scenario_and_skip_goes_to_title()
    {
        World.Boot();
        // Two seconds finish the load, and the popup backdrop starts fully transparent.
        Host.Wait(2f);
        Assert.Equal("Intro", Engine.sceneName);
        Assert.Equal(0f, World.Find<Image>("PopupBackground").canvasRenderer.GetAlpha());
        // Six seconds further into the scenario the first monster has reached y = -200 and the
        // first dialog line is shown.
        Host.Wait(6f);
        Assert.Equal(-200f, World.Find("Monster0").transform.localPosition.y, 3);
        Assert.Equal("Guys, girls. Did you hear that?", World.Text("DialogText"));

        // Skip ends the scenario, and a second later the title is loaded.
        World.Do("click IntroManager ButtonSkip");
        Host.Wait(1f);
        Assert.Equal("Title", Engine.sceneName);
    }

    [Fact]
    public void J03_A_round_counts_down_spawns_aims_shoots_and_ends_in_the_result()
    {
        // World.Start followed by scene Game opens a round through its pre-game countdown.
        World.Start();
        World.Do("scene Game");
        Host.Wait(0.1f);
        // 0.1 s in, the countdown shows 3. 4.1 s later it has ended, the state is TARGETING and
        // ten bubbles are on the board.
        Assert.Equal("3", World.Text("Countdown"));
        Host.Wait(4.1f);
        Assert.Equal(enumState.TARGETING, Game.instance.State);
        Assert.Equal(10, World.Board().Count);

        // Aiming straight up at (0, 3) shows the ghost bubble and only the first dotted line. A
        // low aim far to the left, (-2.8, 0.6), also turns on the second.
        World.Do("aim 0 3");
        Assert.True(Game.instance.scriptLiner.objGhost.activeSelf);
        Assert.True(World.Find<LineRenderer>("DotLiner1").enabled);
        Assert.False(World.Find<LineRenderer>("DotLiner2").enabled);
        World.Do("aim -2.8 0.6");
        Assert.True(World.Find<LineRenderer>("DotLiner2").enabled);
        // The straight shot settles in row 2 at x ≈ 0.04 and y = 4.5 − 2 × D.INTERVAL_Y, two row
        // steps below 4.5. Single also fails unless exactly one bubble sits in that row.
        World.Do("shoot 0 3");
        Bubble shot = World.Board().Single(b => b.row == 2);
        Assert.Equal(0.04f, shot.transform.localPosition.x, 2);
        Assert.Equal(4.5f - 2 * D.INTERVAL_Y, shot.transform.localPosition.y, 2);

        // Sixty seconds later the round is over and the result popup names the level.
        Host.Wait(60f);
        Assert.True(Game.instance.mbGameOver);
        Assert.NotNull(World.Find("ResultPopup"));
        Assert.Equal("Level 1", World.Text("ResultLevel"));
    }

    [Fact]
    public void J04_Pressure_brings_a_penalty_a_time_bubble_and_bats()
    {
        // A timed round. After 42 s the spawner has either raised its starting kinds to 4 or cut
        // its spawn interval below 5 s. Both fields are read through reflection because they are
        // non-public.
        Game game = World.Round(enumGameMode.basic_time);
        BubbleSpawner spawner = game.scriptBubble;
        Host.Wait(42f);
        int kinds = (int)typeof(BubbleSpawner).GetField("miStartBubbleKind", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(spawner);
        float interval = (float)typeof(BubbleSpawner).GetField("mfSpawnInterval", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(spawner);
        Assert.True(kinds == 4 || interval < 5f);
        // Nine seconds more bring a time bubble onto the board and a Bat into the scene, and First
        // throws if no time bubble exists.
        Host.Wait(9f);
        Bubble time = World.Board().First(b => b.type == enumBubbleKind.item_time);
        Assert.NotNull(World.Find("Bat"));

        // No frame runs between this read and the pop, so the timer cannot tick in between and the
        // gain must be exactly 10.
        int remain = game.scriptTimer.GetRemainTime();
        time.SetRemovedPop();
        Assert.Equal(remain + 10, game.scriptTimer.GetRemainTime());
    }

    [Fact]
    public void J05_Item_buttons_spend_items_in_item_modes_and_are_locked_elsewhere()
    {
        // In an item mode the eye bomb button starts at 3, and one click spends one and saves the
        // new count to PlayerPrefs at once.
        World.Round(enumGameMode.item_unlimit, 7, enumBubbleKind.item_eyebomb);
        Assert.Equal("3", World.Text("BoostButton0Count"));
        World.Do("click BoostButton0 ButtonClicked");
        Assert.Equal("2", World.Text("BoostButton0Count"));
        Assert.Equal(2, PlayerPrefs.GetInt("item_eyebomb_amount"));
        // After 1.2 s the spent item is the shooter's bubble.
        Host.Wait(1.2f);
        Assert.Equal(enumBubbleKind.item_eyebomb, World.Shooter().type);
        World.Do("shoot 0 3");
        // Another click after the shot spends a second item, leaving 1.
        World.Do("click BoostButton0 ButtonClicked");
        Assert.Equal("1", World.Text("BoostButton0Count"));
        // The pause click takes effect in this mode too: 1.2 s later the state is PAUSE.
        World.Do("click Game OpenPausePopup");
        Host.Wait(1.2f);
        Assert.Equal(enumState.PAUSE, Game.instance.State);

        // A new survival round starts the count at 3 again, and there the button shows its lock
        // and a click spends nothing.
        World.Round(enumGameMode.survival, 7, enumBubbleKind.item_eyebomb);
        Assert.True(World.Find("BoostButton0").transform.Find("Lock").gameObject.activeSelf);
        World.Do("click BoostButton0 ButtonClicked");
        Assert.Equal(3, DataManager.Instance.GetItemByKind(enumBubbleKind.item_eyebomb).amount);
    }

    [Fact]
    public void J06_An_eye_bomb_shot_clears_its_radius()
    {
        // Ten blue ghosts are laid and the shooter's bubble is made an eye bomb. Two seconds after
        // the straight shot the board holds six bubbles.
        World.Round();
        World.Lay(Enumerable.Repeat(enumBubbleKind.blue_ghost, 10).ToArray());
        World.Shooter().type = enumBubbleKind.item_eyebomb;
        World.Do("shoot 0 3");
        Host.Wait(2f);
        Assert.Equal(6, World.Board().Count);
    }

    [Fact]
    public void J07_Pause_is_refused_in_countdowns_and_resumes_restarts_and_quits()
    {
        World.Start();
        World.Do("scene Game");
        // One second in, the pre-game countdown is still running, so the pause call opens no
        // popup. 3.2 s more end the countdown.
        Host.Wait(1f);
        Game.instance.OpenPausePopup();
        Assert.Null(World.Find("PausePopup"));
        Host.Wait(3.2f);

        World.Do("click Game OpenPausePopup");
        Assert.Equal(enumState.PAUSE, Game.instance.State);
        // While paused the timer does not move: the remaining time is the same two seconds later.
        int remain = Game.instance.scriptTimer.GetRemainTime();
        Host.Wait(2f);
        Assert.Equal(remain, Game.instance.scriptTimer.GetRemainTime());
        // The music button saves mbMusic as 0. The default of 1 makes a missing key fail this
        // check.
        World.Do("click PausePopup ButtonMusic");
        Assert.Equal(0, PlayerPrefs.GetInt("mbMusic", 1));
        // Resume runs a resume countdown rather than going straight back to play, and 4.1 s end
        // it.
        World.Do("click PausePopup ButtonResume");
        Assert.Equal(enumState.COUNTDOWN_TO_RESUME, Game.instance.State);
        Host.Wait(4.1f);
        Assert.Equal(enumState.TARGETING, Game.instance.State);

        // The mouse is let go at the aimed point and one frame runs, so the shot is taken. Pausing
        // right after must still hold three seconds on.
        World.Do("aim 0 3");
        Input.SetMouse(new Vector3(0f, 3f, 0f), false);
        Host.Step(1);
        World.Do("click Game OpenPausePopup");
        Host.Wait(3f);
        Assert.Equal(enumState.PAUSE, Game.instance.State);
        World.Do("click PausePopup ButtonResume");
        Host.Wait(4.1f);
        Assert.Equal(enumState.TARGETING, Game.instance.State);

        // With no hearts, restart only shows a toast. With two, it spends one, saves 1 and reloads
        // the Game scene.
        World.Do("click Game OpenPausePopup");
        DataManager.miHeart = 0;
        World.Output();
        World.Do("click PausePopup ButtonRestart");
        Assert.Contains("toast: There is not enough heart.", World.Output());
        DataManager.miHeart = 2;
        World.Do("click PausePopup ButtonRestart");
        Assert.Equal(1, PlayerPrefs.GetInt("miHeart"));
        Assert.Contains("scene: Game", World.Output());
        // 4.2 s let the new round's countdown end before pausing again, and quit from the pause
        // popup returns to Level.
        Host.Wait(4.2f);
        World.Do("click Game OpenPausePopup");
        World.Do("click PausePopup ButtonQuit");
        Assert.Equal("Level", Engine.sceneName);
    }

    [Fact]
    public void J08_The_result_records_ranks_and_allows_one_continue()
    {
        // Two red zombies are laid and a red one is shot at them, so the round scores. Quest 0 is
        // set back to playing with no progress, keeping its date.
        World.Round(enumGameMode.basic_time);
        World.Lay(enumBubbleKind.red_zombie, enumBubbleKind.red_zombie);
        World.Shooter().type = enumBubbleKind.red_zombie;
        World.Do("shoot -1.9 3");
        DataManager.quests[0] = new ST_QUEST(0, QuestState.playing, DataManager.quests[0].strDate, 0);
        // After 62 s the timed round has ended, the quest has counted one play and the tooltip
        // count is 3.
        Host.Wait(62f);
        Assert.Equal(1, DataManager.quests[0].miCurrent);
        Assert.Equal(3, DataManager.miTooltipCurrentCount);
        int score = Game.instance.gameData.Score;
        Assert.True(score > 0);
        // The score is the level's first record, so it is stored, marked new and posted to the
        // board. The player is listed as the second ranker and the first name is empty.
        Assert.Equal(score, DataManager.LevelScores[0]);
        Assert.True(World.Find("NewRecord").activeSelf);
        Assert.Equal("Player", World.Text("Ranker1Name"));
        Assert.Equal("", World.Text("Ranker0Name"));
        string output = World.Output();
        Assert.Contains("score " + score + " posted to YOUR_LEADERBOARD_ID_01", output);
        World.Do("click ResultPopup ButtonRanking");
        Assert.Contains("leaderboard UI YOUR_LEADERBOARD_ID_01", World.Output());

        // The first continue promises an ad after the game, sets the timer to 30 seconds and
        // leaves no bubble below row 3.
        World.Do("click ResultPopup ButtonContinue");
        Assert.Contains("toast: Your ad will play after this game.", World.Output());
        Assert.Equal(30, Game.instance.scriptTimer.GetRemainTime());
        Assert.True(World.Board().All(b => b.row <= 3));
        // After the resume countdown play goes on. 33 s later the extra time is used up, the
        // rewarded video plays, and a second continue is refused.
        Host.Wait(4.1f);
        Assert.Equal(enumState.TARGETING, Game.instance.State);
        Host.Wait(33f);
        Assert.Contains("ads: video rewardedVideo", World.Output());
        World.Do("click ResultPopup ButtonContinue");
        Assert.Contains("toast: You can only do this one.", World.Output());
    }

    [Fact]
    public void J09_Rank_progress_moves_toward_the_first_target()
    {
        // The matching shot into the laid pair gives 30 points.
        Game game = World.Round();
        World.Lay(enumBubbleKind.red_zombie, enumBubbleKind.red_zombie);
        World.Shooter().type = enumBubbleKind.red_zombie;
        World.Do("shoot -1.9 3");
        Host.Wait(1f);
        // The bar fills to 0.03, and the user marker moves the same fraction along its track: -280
        // + 420 × 0.03 = -267.4.
        Assert.Equal(30, game.gameData.Score);
        Assert.Equal(0.03f, World.Find<Image>("ProgressBar").fillAmount, 3);
        Assert.Equal(-280f + 420f * 0.03f, World.Find("User").transform.localPosition.x, 2);

        // A target of 20, already below the score of 30, must not make the next two frames log
        // anything, since Debug.LogError and LogException both raise Engine.errorCount.
        game.scriptProgress.SetInfo(game.gameData, new int[] { 20 });
        Host.Step(2);
        Assert.Equal(0, Engine.errorCount);
    }

    [Fact]
    public void J10_The_shop_lists_seven_items_and_sells_for_coins()
    {
        World.Start();
        World.Do("scene Level");
        World.Do("open ShopPopup");
        // The seventh entry is the spin item at 10 coins. With no coins, the buy click gives a
        // toast and opens no confirmation.
        Assert.Equal("Spin", World.Text("ShopItem6Name"));
        Assert.Equal("x 10", World.Text("ShopItem6Price"));
        World.Do("click ShopItem3 ButtonBuy");
        Assert.Contains("toast: There is not enough coin.", World.Output());
        Assert.Null(World.Find("ShopConfirm"));

        // With 25 coins the purchase goes through and 5 remain, so the item costs 20. The eye bomb
        // count and the coins are both saved at once.
        DataManager.miCoin = 25;
        World.Do("click ShopItem3 ButtonBuy");
        World.Do("click ShopConfirm ButtonYes");
        Assert.Equal(5, DataManager.miCoin);
        Assert.Equal(6, PlayerPrefs.GetInt("item_eyebomb_amount"));
        Assert.Equal(5, PlayerPrefs.GetInt("miCoin"));
    }

    [Fact]
    public void J11_The_wheel_spends_a_spin_and_grants_its_item_and_videos_give_spins()
    {
        World.Start();
        World.Do("scene Level");
        World.Do("open SpinPopup");
        // A fixed seed makes the wheel's pick repeatable, and seed 1 lands on hearts.
        UnityEngine.Random.InitState(1);
        // Spinning spends one of three spins and saves 2 before the wheel stops. 3.1 s later the
        // heart result shows and hearts are saved as 6.
        World.Do("click SpinPopup ButtonSpin");
        Assert.Equal("2", World.Text("SpinCount"));
        Assert.Equal(2, PlayerPrefs.GetInt("item_wheel_amount"));
        Host.Wait(3.1f);
        Assert.True(World.Find("Result_heart").activeSelf);
        Assert.Equal(6, PlayerPrefs.GetInt("miHeart"));

        // A watched video gives back a spin, making 3, and uses one daily video. Once none remain,
        // the button only shows a toast.
        World.Do("click SpinPopup ButtonMovie");
        Assert.Equal("2 Time Remains.", World.Text("RemainVideoCount"));
        Assert.Equal(3, DataManager.Instance.GetItemByKind(enumBubbleKind.item_wheel).amount);
        DataManager.miDailySpinMovie = 0;
        World.Do("click SpinPopup ButtonMovie");
        Assert.Contains("toast: You can only do it three times a day.", World.Output());
    }

    [Fact]
    public void J12_Quests_reroll_on_a_new_day_progress_complete_and_reward()
    {
        // After boot each of the three quest slots is playing.
        World.Boot();
        Host.Step(1);
        for (int i = 0; i < 3; i++) Assert.Equal(QuestState.playing, DataManager.quests[i].state);
        // Quest 0 is dated yesterday with progress 2, the daily videos and item 6 are set to zero,
        // and all is saved so the next boot sees a new day.
        DataManager.quests[0] = new ST_QUEST(0, QuestState.playing, DateTime.Now.AddDays(-1).ToBinary().ToString(), 2);
        DataManager.miDailySpinMovie = 0;
        DataManager.items[6].amount = 0;
        DataManager.Instance.Save();

        // On the new day the videos are back to 3 and the spin item to 1. Each slot draws a quest
        // from its own index range (0–9, 10–17, 18–29), and progress restarts at 0.
        World.Boot(World.DataDir);
        Host.Step(1);
        Assert.Equal(3, DataManager.miDailySpinMovie);
        Assert.Equal(1, DataManager.Instance.GetItemByKind(enumBubbleKind.item_wheel).amount);
        Assert.InRange(DataManager.quests[0].miIndex, 0, 9);
        Assert.InRange(DataManager.quests[1].miIndex, 10, 17);
        Assert.InRange(DataManager.quests[2].miIndex, 18, 29);
        Assert.Equal(0, DataManager.quests[0].miCurrent);

        // Quest index 1 at 4 plays is completed by one more daily play. Its reward adds 20 coins
        // and marks it received.
        DataManager.quests[0] = new ST_QUEST(1, QuestState.playing, DataManager.quests[0].strDate, 4);
        QuestManager.Instance.UpdateQuestPlayCount(QuestType.daily_play, 1);
        Assert.Equal(QuestState.complete, DataManager.quests[0].state);
        Assert.Equal(1, QuestManager.Instance.GetCompleteCount());
        World.Do("click QuestManager GiveQuestReward 1");
        Assert.Equal(QuestState.received, DataManager.quests[0].state);
        Assert.Equal(20, DataManager.miCoin);

        // Slot 1 gets quest 10. Opening Level, moving the recorded start of play 700 seconds back
        // through reflection and opening Level again completes it.
        DataManager.quests[1] = new ST_QUEST(10, QuestState.playing, DataManager.quests[0].strDate, 0);
        World.Do("scene Level");
        typeof(QuestManager).GetField("timeGameStart", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(QuestManager.Instance, DateTime.Now.AddSeconds(-700));
        World.Do("scene Level");
        Assert.Equal(QuestState.complete, DataManager.quests[1].state);
    }

    [Fact]
    public void J13_Settings_apply_at_once_save_and_roll_back_on_close()
    {
        World.Start();
        World.Do("scene Level");
        World.Do("open SettingsPopup");
        // The music slider starts full. Moving it to 0 turns music off and stops the BGM at once,
        // and switching notifications off removes alarm 107.
        Assert.Equal(1f, World.Find<Slider>("MusicSlider").value);
        World.Do("set MusicSlider 0");
        Assert.False(DataManager.mbMusic);
        Assert.False(SoundManager.Instance.audioBGM.isPlaying);
        World.Do("set NotificationToggle 0");
        Assert.Contains("removeAlarm(107)", World.Output());
        // Close without saving rolls both back to on. The half-second wait lets the popup close
        // before it is opened again.
        World.Do("click SettingsPopup ButtonClose");
        Assert.True(DataManager.mbMusic);
        Assert.True(DataManager.mbAlarm);
        Host.Wait(0.5f);

        World.Do("open SettingsPopup");
        World.Do("set EffectSlider 0");
        // Save keeps the change: mbEffect is stored as 0, since the default of 1 would expose a
        // missing key, and the reopened popup shows the slider at 0.
        World.Do("click SettingsPopup ButtonSave");
        Assert.Equal(0, PlayerPrefs.GetInt("mbEffect", 1));
        Host.Wait(0.5f);
        World.Do("open SettingsPopup");
        Assert.Equal(0f, World.Find<Slider>("EffectSlider").value);
    }

    [Fact]
    public void J14_Hearts_recharge_up_to_the_cap_keeping_the_remainder()
    {
        World.Boot();
        Host.Step(1);
        // One heart, 100 s already counted and a last heart time 1250 s ago are saved, then read
        // by a fresh boot.
        DataManager.miHeart = 1;
        DataManager.miHeartTimeElapsed = 100;
        DataManager.msLastHeartTime = DateTime.Now.AddSeconds(-1250).ToBinary().ToString();
        DataManager.Instance.Save();

        World.Boot(World.DataDir);
        Host.Step(1);
        // 100 + 1250 = 1350 s. Two hearts gained with 150 kept means 1200 of them went to hearts,
        // and the range allows for the second or two between stamping and reading.
        Assert.Equal(3, DataManager.miHeart);
        Assert.InRange(DataManager.miHeartTimeElapsed, 150, 152);
        Assert.Contains("setAlarm(Heart is fully charged., 103, 10", World.Output());
        // Spending a heart leaves the kept remainder as it was.
        DataManager.Instance.ReduceHeart();
        Assert.Equal(2, DataManager.miHeart);
        Assert.InRange(DataManager.miHeartTimeElapsed, 150, 152);
    }

    [Fact]
    public void J15_Cloud_save_and_load_through_the_title_popups()
    {
        World.Start();
        // The save popup shows zero hours and minutes at first, and saving prints a toast through
        // the Android bridge.
        World.Do("scene Title");
        World.Do("click HistoryManager BtnSave");
        Assert.Equal("총 놀이 시간 0시간 0분", World.Text("PlayTime"));
        World.Do("click GoogleSavedGameSave BtnOk");
        Assert.Contains("android: kr.lannonia.bubblewitchpang.NativePlugin.showToast(서버에 안전하게 저장되었습니다., 0)", World.Output());
        // 7500 read as seconds is 2 × 3600 + 5 × 60, the 2 hours 5 minutes expected in the local
        // play time.
        DataManager.LevelPlayTimes[0] = 7500;
        World.Do("click HistoryManager BtnSave");
        Assert.Equal("총 놀이 시간 2시간 5분", World.Text("PlayTimeLocal"));
        World.Do("click GoogleSavedGameSave BtnOk");

        // Load shows what the cloud holds, not the changed local 77. After OK the wealth is back
        // to 0 and the popup is gone. Saving 77 first makes the load show 77.
        MySavedGame.Instance.data.userWealth = 77;
        World.Do("click HistoryManager BtnLoad");
        Assert.Equal("재산: 0\n레벨: 1", World.Text("DataInfo"));
        World.Do("click PopSavedGame BtnOk");
        Assert.Equal(0, MySavedGame.Instance.data.userWealth);
        Assert.False(World.Find("PopSavedGame") != null);
        MySavedGame.Instance.data.userWealth = 77;
        World.Do("click HistoryManager BtnSave");
        World.Do("click GoogleSavedGameSave BtnOk");
        World.Do("click HistoryManager BtnLoad");
        Assert.Equal("재산: 77\n레벨: 1", World.Text("DataInfo"));
        World.Do("click PopSavedGame BtnOk");

        // Saving 9 and then loading overwrites the 1 set in between, and ShowSelectSavedGame also
        // brings back the saved 9. Delete prints a toast, and save-and-quit sets Engine.quit.
        MySavedGame.Instance.data.userWealth = 9;
        World.Do("click MySavedGame OpenForSave SavedGame");
        MySavedGame.Instance.data.userWealth = 1;
        World.Do("click MySavedGame OpenForLoad SavedGame");
        Assert.Equal(9, MySavedGame.Instance.data.userWealth);
        MySavedGame.Instance.data.userWealth = 2;
        World.Do("click MySavedGame ShowSelectSavedGame");
        Assert.Equal(9, MySavedGame.Instance.data.userWealth);
        World.Do("click MySavedGame OpenForDelete SavedGame");
        Assert.Contains("showToast(구글에 저장된 데이터를 초기화 하였습니다., 0)", World.Output());
        World.Do("click MySavedGame OpenForSaveAndQuit SavedGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void J16_The_rank_screen_lists_the_top_and_the_player_and_escape_goes_back()
    {
        World.Start();
        // The player's 500 sits between 900 and 100 from others on the first level's board, so the
        // player ranks second.
        string board = MyConst.GOOGLE_LEADERBOARD_LEVELS[0];
        MyGoogle.Instance.SetLeaderboard(board, 500);
        PlayGamesPlatform.AddOtherScore(board, "p2", "Witch", 900);
        PlayGamesPlatform.AddOtherScore(board, "p3", "Bat", 100);
        World.Do("scene Main");
        Host.Step(1);
        Assert.Equal("Witch", World.Text("Rank0Name"));
        Assert.Equal("900점", World.Text("Rank0Score"));
        Assert.Equal("Player", World.Text("Rank1Name"));
        Assert.Equal("2위", World.Text("UserRank"));
        // Escape leaves the rank screen for Common.
        World.Do("key Escape");
        Assert.Equal("Common", Engine.sceneName);
    }

    [Fact]
    public void J17_Share_text_capture_and_capture_share()
    {
        World.Start();
        World.Output();
        // Sharing a capture before any capture exists only gives a toast.
        World.Do("click UModule SendShareCaptureWithRecord");
        Assert.Contains("showToast(There is no captured image., 0)", World.Output());
        World.Do("click UModule SendShare Hi there");
        string text = World.Output();
        Assert.Contains("android: android.content.Intent.putExtra(EXTRA_TEXT, there)", text);
        Assert.Contains("startActivity(android.content.Intent)", text);
        // The capture is written into World.DataDir, which is where Application.persistentDataPath
        // points, and the later share sends it as a stream.
        World.Do("click UModule CaptureScreen");
        Assert.True(File.Exists(Path.Combine(World.DataDir, "screenshot.png")));
        World.Do("click UModule SendShareCaptureNoRecord");
        Assert.Contains("putExtra(EXTRA_STREAM, android.net.Uri)", World.Output());
    }

    [Fact]
    public void J18_A_finished_video_gives_one_spin_and_a_skipped_one_nothing()
    {
        World.Start();
        int spins = DataManager.Instance.GetItemByKind(enumBubbleKind.item_wheel).amount;
        // With the reward flag set once, two finished videos add only one spin.
        DataManager.mbRewardVideo = true;
        ADInfo.Instance.ShowVideo();
        ADInfo.Instance.ShowVideo();
        Assert.Equal(spins + 1, DataManager.Instance.GetItemByKind(enumBubbleKind.item_wheel).amount);
        // A skipped video adds nothing even with the flag set again, and FastExit quits.
        Advertisement.standInResult = ShowResult.Skipped;
        DataManager.mbRewardVideo = true;
        ADInfo.Instance.ShowVideo();
        Assert.Equal(spins + 1, DataManager.Instance.GetItemByKind(enumBubbleKind.item_wheel).amount);
        World.Do("click ADInfo FastExit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void J19_Native_calls_reach_the_android_bridge()
    {
        World.Start();
        World.Output();
        // LENGTH_LONG prints as 1. The three-day alarm uses id 104 and 259200 = 3 × 86400. The
        // array gives one removeAlarm call per id. GetSettingAutoTime is false because the bridge
        // answers bool calls with false.
        UModule.instance.ShowToastTop("top", C.LENGTH_LONG);
        UModule.instance.ShowDialog("t", "m", "y", "n", "UModule", "ShowPromtion");
        UModule.instance.ShowMessage("t", "m", "y", "UModule", "ShowPromtion");
        UModule.instance.SetAlarmThreeDays("come back");
        UModule.instance.RemoveAlarm(new int[] { 107, 103 });
        Assert.False(UModule.instance.GetSettingAutoTime());
        string calls = World.Output();
        foreach (string call in new[] { "showToastTop(top, 1)", "showDialog(t, m, y, n, UModule, ShowPromtion)", "showMessage(t, m, y, UModule, ShowPromtion)",
            "setAlarm(come back, 104, 259200)", "removeAlarm(107)", "removeAlarm(103)", "getSettingAutoTime()" })
            Assert.Contains("NativePlugin." + call, calls);
    }

    [Fact]
    public void J20_The_level_screen_shows_and_refreshes_hearts_coins_and_spins()
    {
        World.Start();
        World.Do("scene Level");
        // A fresh game shows 5 hearts, 0 coins and 3 spins. A watched video raises spins to 4, and
        // closing the popup refreshes the label.
        Assert.Equal("5", World.Text("Heart"));
        Assert.Equal("0", World.Text("Coin"));
        Assert.Equal("3", World.Text("Spin"));
        World.Do("open SpinPopup");
        World.Do("click SpinPopup ButtonMovie");
        World.Do("click SpinPopup ButtonClose");
        Assert.Equal("4", World.Text("Spin"));
    }
}
