// The rules the jobs rest on, related cases grouped.
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using GooglePlayGames;
using halloween;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Each row is (count, drop, total Score, return value) for one call on a fresh GameData.
    /// Popping 3 gives 30 and returns 10, 4 gives 98 and returns 24, and 8 gives 760 and returns
    /// 95, so in these rows the return is the total divided by the count, rounded down. Dropping 4
    /// gives 160, which is 4 × 4 × 10, yet returns 10.
    /// </summary>
    [Theory]
    [InlineData(3, false, 30, 10)]
    [InlineData(4, false, 98, 24)]
    [InlineData(8, false, 760, 95)]
    [InlineData(4, true, 160, 10)]
    public void GameData_scores_pops_by_band_and_drops_by_square(int count, bool drop, int total, int returned)
    {
        GameData data = new GameData();
        Assert.Equal(returned, data.CalcScore(count, drop));
        Assert.Equal(total, data.Score);
    }

    /// <summary>
    /// The laid row is row 1 and shots snap below it, so the highest row number holds the last
    /// shot. First throws if the board is empty.
    /// </summary>
    static Bubble Shot() => World.Board().OrderByDescending(b => b.row).First();

    /// <summary>
    /// Ten blue bubbles fill row 1 and green shots never match them, so every shot stays on the
    /// board. Both shots snap into row 2, the shifted row: column 0 lands at x −1.96 and column 8
    /// at x 2.04, a spacing of 4.00 / 8 = 0.5 per column.
    /// </summary>
    [Fact]
    public void Shots_snap_to_the_shifted_row_at_both_edges()
    {
        World.Round();
        World.Lay(Enumerable.Repeat(enumBubbleKind.blue_ghost, 10).ToArray());
        // The shooter's kind is set again before each shot, because each shot takes the loaded
        // bubble away.
        World.Shooter().type = enumBubbleKind.green_ghost;
        World.Do("shoot -2.2 4");
        Bubble left = Shot();
        Assert.Equal((2, 0, true), (left.row, left.col, left.mbShift));
        Assert.Equal(-1.96f, left.transform.localPosition.x, 2);
        World.Shooter().type = enumBubbleKind.green_ghost;
        World.Do("shoot 2.3 4");
        // Two bubbles now sit in row 2, so the rightmost by x is taken; Shot() could return either
        // one.
        Bubble right = World.Board().Where(b => b.row == 2).OrderBy(b => b.transform.localPosition.x).Last();
        Assert.Equal((2, 8), (right.row, right.col));
        Assert.Equal(2.04f, right.transform.localPosition.x, 2);
    }

    /// <summary>
    /// Row 1 holds two reds, six blues and two reds. A red shot at the left end joins the left pair
    /// into a group of three, which pops for 30 points, matching the first scoring row above. The
    /// right-hand reds are not connected and stay.
    /// </summary>
    [Fact]
    public void Only_the_touching_group_of_one_kind_pops()
    {
        Game game = World.Round();
        enumBubbleKind r = enumBubbleKind.red_zombie, b = enumBubbleKind.blue_ghost;
        World.Lay(r, r, b, b, b, b, b, b, r, r);
        World.Shooter().type = r;
        World.Do("shoot -1.9 3");
        // The pop resolves over time, so a second passes before the score and the board are read.
        Host.Wait(1f);
        Assert.Equal(30, game.gameData.Score);
        Assert.Equal(new[] { b, b, b, b, b, b, r, r }, World.Board().OrderBy(x => x.transform.localPosition.x).Select(x => x.type));

        // A blue shot at the right edge lands beside the remaining reds only, so nothing pops and
        // the count rises from 8 to 9.
        World.Shooter().type = b;
        World.Do("shoot 2.3 4");
        Assert.Equal(9, World.Board().Count);
    }

    /// <summary>
    /// Ten blues and nine greens make 19 bubbles. Seven removed directly score nothing. The float
    /// search then drops the five left unconnected, scoring 5 × 5 × 10 = 250, and 19 − 7 − 5 = 7
    /// remain.
    /// </summary>
    [Fact]
    public void Bubbles_hanging_from_nothing_drop_and_score_the_square()
    {
        Game game = World.Round();
        BubbleSpawner spawner = game.scriptBubble;
        World.Lay(Enumerable.Repeat(enumBubbleKind.blue_ghost, 10).ToArray());
        spawner.MakeBubbles(9, false, Enumerable.Repeat((int)enumBubbleKind.green_ghost, 9).ToArray());
        // Five frames let the new row settle before bubbles are picked by row and column.
        Host.Step(5);
        foreach (Bubble x in World.Board().Where(x => (x.row == 1 && x.col >= 3) || (x.row == 2 && x.col == 4)))
            spawner.RemoveSelfImmediate(x.gameObject);
        // The drop is started here, once all seven removals are done.
        spawner.FindAndRemoveFloatListByCannon();
        Host.Step(1);
        Assert.Equal(250, game.gameData.Score);
        Assert.Equal(7, World.Board().Count);
    }

    [Fact]
    public void The_timer_caps_added_time_halves_under_snow_and_alerts_near_the_end()
    {
        Game game = World.Round(enumGameMode.basic_time);
        game.scriptBubble.PauseMake();
        Timer timer = game.scriptTimer;
        // At the start, 10 added seconds are lost to the cap: remaining time and total play time
        // both stay 60.
        timer.AddTime(10);
        Assert.Equal(60, timer.GetRemainTime());
        Assert.Equal(60, timer.GetTotalPlayTime());
        Host.Wait(5f);
        // After 5 s, 55 + 10 would be 65. The remainder is capped at 60, while total play time
        // becomes 65.
        timer.AddTime(10);
        Assert.Equal(60, timer.GetRemainTime());
        Assert.Equal(65, timer.GetTotalPlayTime());

        timer.SetState(enumTimerState.snow);
        // Under snow, 4 s take only 2 s off the clock: 60 → 58.
        Host.Wait(4f);
        Assert.Equal(58, timer.GetRemainTime());
        Host.Wait(6.1f);
        // By 4 + 6.1 = 10.1 s after snow began, the item is no longer active.
        Assert.False(timer.IsActiveItem());

        // This waits until 3.5 s remain, which is inside the alert window.
        Host.Wait(timer.GetRemainTime() - 3.5f);
        Assert.NotNull(World.Find("AlertBackground"));
        Assert.True(game.scriptAlert.gameObject.activeSelf);
        // Added time lifts the remainder out of the alert window, and one frame later the alert is
        // hidden.
        timer.AddTime(10);
        Host.Step(1);
        Assert.False(game.scriptAlert.gameObject.activeSelf);
    }

    /// <summary>
    /// Tooltips unlock a level at a target that then rises. Coins, hearts and items keep their
    /// bounds, and a record keeps only the better score. All of it survives a save and a restart on
    /// the same folder.
    /// </summary>
    [Fact]
    public void DataManager_saves_loads_and_keeps_its_limits()
    {
        World.Start();
        DataManager data = DataManager.Instance;
        Assert.Equal(50, DataManager.miTooltipTargetCount);
        // 49 of 50 leaves level 1 locked. One more reaches 50, opens the level and raises the
        // target to 100.
        DataManager.miTooltipTempCount = 49;
        data.UpdateToolTipCount();
        Assert.Equal(enumLevelState.locked, DataManager.LevelStates[1]);
        DataManager.miTooltipTempCount = 1;
        data.UpdateToolTipCount();
        Assert.Equal(enumLevelState.opened, DataManager.LevelStates[1]);
        Assert.Equal(100, DataManager.miTooltipTargetCount);
        for (int i = 0; i < D.MAX_LEVEL; i++) DataManager.LevelStates[i] = enumLevelState.opened;
        data.MakeTooltip();
        Assert.Equal(100, DataManager.miTooltipTargetCount);

        // After the restart, cannon reads 2 and snow reads 7, so each began at 3 before one cannon
        // was used and four snows were added.
        data.ReduceItem(enumBubbleKind.item_cannon);
        data.AddItem(enumBubbleKind.item_snow, 4);
        // Coins stop at NUMBER_MAX, so adding NUMBER_MAX + 5 and then taking 1 leaves NUMBER_MAX −
        // 1.
        data.AddCoin(D.NUMBER_MAX + 5);
        data.ReduceCoin(1);
        data.AddHeart(D.NUMBER_MAX);
        data.SetRecord(0, 1234, 61);
        // A lower score for level 0 is refused and returns false, leaving 1234 in 61.
        Assert.False(data.SetRecord(0, 1000, 50));
        data.Save();
        World.Boot(World.DataDir);
        Host.Step(1);
        Assert.Equal(2, data.GetItemByKind(enumBubbleKind.item_cannon).amount);
        Assert.Equal(7, data.GetItemByKind(enumBubbleKind.item_snow).amount);
        Assert.Equal(D.NUMBER_MAX - 1, DataManager.miCoin);
        Assert.Equal(D.NUMBER_MAX, DataManager.miHeart);
        Assert.Equal((1234, 61), (DataManager.LevelScores[0], DataManager.LevelPlayTimes[0]));
        // Taking more coins than are held leaves 0.
        data.ReduceCoin(D.NUMBER_MAX * 2);
        Assert.Equal(0, DataManager.miCoin);

        data.AddSelectedItem(enumBubbleKind.item_pumpkin);
        // Selecting the same item twice keeps one entry.
        data.AddSelectedItem(enumBubbleKind.item_pumpkin);
        Assert.Single(DataManager.listItemSelected);
        data.RemoveSelectedItem(enumBubbleKind.item_pumpkin);
        Assert.False(data.CheckItemSelected(enumBubbleKind.item_pumpkin));
    }

    /// <summary>
    /// With seed 7, the random bonus adds one eye bomb and the blank gives nothing. The results
    /// then read snow 4, cannon 3 and one coin.
    /// </summary>
    [Fact]
    public void Wheel_bonuses_and_the_daily_spin()
    {
        World.Start();
        DataManager data = DataManager.Instance;
        int eye = data.GetItemByKind(enumBubbleKind.item_eyebomb).amount;
        data.GiveWheelBonus(enumWheelItem.random_bonus);
        data.GiveWheelBonus(enumWheelItem.blank);
        data.GiveWheelBonus(enumWheelItem.coin);
        Assert.Equal(eye + 1, data.GetItemByKind(enumBubbleKind.item_eyebomb).amount);
        Assert.Equal(4, data.GetItemByKind(enumBubbleKind.item_snow).amount);
        Assert.Equal(3, data.GetItemByKind(enumBubbleKind.item_cannon).amount);
        Assert.Equal(1, DataManager.miCoin);

        // The first daily spin gives three wheel spins. Once those three are used, a second call
        // in the same run gives one.
        data.AddDailySpin();
        Assert.Equal(3, data.GetItemByKind(enumBubbleKind.item_wheel).amount);
        for (int i = 0; i < 3; i++) data.ReduceSpinCount();
        data.AddDailySpin();
        Assert.Equal(1, data.GetItemByKind(enumBubbleKind.item_wheel).amount);
    }

    /// <summary>
    /// ST_QUEST takes an id, a state, a date and a current count. Quest 3 counts only basic plays,
    /// and quest 14 completes on play time. Quest 19 counts the first bubble array, completing at
    /// 29 + 1 = 30, and the second array leaves it unchanged.
    /// </summary>
    [Fact]
    public void Quests_count_by_their_own_type_and_pay_their_reward_type()
    {
        World.Start();
        // The date is copied from the stored first quest, so all three replacements carry the same
        // day.
        string today = DataManager.quests[0].strDate;
        DataManager.quests[0] = new ST_QUEST(3, QuestState.playing, today, 0);
        DataManager.quests[1] = new ST_QUEST(14, QuestState.playing, today, 0);
        DataManager.quests[2] = new ST_QUEST(19, QuestState.playing, today, 0);
        QuestManager quests = QuestManager.Instance;
        // Quest 3 ignores the basic_time_play count; only the basic_play count of 2 lands.
        quests.UpdateQuestPlayCount(QuestType.basic_time_play, 1);
        quests.UpdateQuestPlayCount(QuestType.basic_play, 2);
        Assert.Equal(2, DataManager.quests[0].miCurrent);
        quests.UpdateQuestPlayTime(0);
        quests.UpdateQuestPlayTime(1);
        Assert.Equal(QuestState.complete, DataManager.quests[1].state);
        quests.UpdateQuestBubble(new[] { 0, 29, 0, 0, 0, 0 }, new[] { 0, 5, 0, 0, 0, 0 });
        Assert.Equal((29, QuestState.playing), (DataManager.quests[2].miCurrent, DataManager.quests[2].state));
        quests.UpdateQuestBubble(new[] { 0, 1, 0, 0, 0, 0 }, new int[6]);
        Assert.Equal(QuestState.complete, DataManager.quests[2].state);

        // Quest 24, already complete, pays one wheel spin. Quest 14 pays 10 coins on a start that
        // holds none.
        DataManager.quests[2] = new ST_QUEST(24, QuestState.complete, today, 30);
        int spins = DataManager.Instance.GetItemByKind(enumBubbleKind.item_wheel).amount;
        quests.GiveQuestReward(24);
        Assert.Equal(spins + 1, DataManager.Instance.GetItemByKind(enumBubbleKind.item_wheel).amount);
        quests.GiveQuestReward(14);
        Assert.Equal(10, DataManager.miCoin);
    }

    /// <summary>
    /// Two days away at zero hearts refills only up to MAX_HEART, carries no elapsed time over and
    /// prints no heart alarm.
    /// </summary>
    [Fact]
    public void Hearts_stop_at_the_cap_after_a_long_absence()
    {
        World.Boot();
        Host.Step(1);
        DataManager.miHeart = 0;
        DataManager.msLastHeartTime = DateTime.Now.AddDays(-2).ToBinary().ToString();
        DataManager.Instance.Save();
        World.Boot(World.DataDir);
        Host.Step(1);
        Assert.Equal((HeartManager.MAX_HEART, 0), (DataManager.miHeart, DataManager.miHeartTimeElapsed));
        Assert.DoesNotContain("setAlarm(Heart", World.Output());
    }

    /// <summary>
    /// Coins equal to item 2's price open the confirm, and No leaves the coins untouched. A spin
    /// with none left shows no result. A video spin with no ad ready prints a toast and leaves the
    /// daily video count at 3.
    /// </summary>
    [Fact]
    public void The_shop_sells_at_exactly_the_price_and_spins_need_spins_and_videos()
    {
        World.Start();
        World.Do("scene Level");
        World.Do("open ShopPopup");
        DataManager.miCoin = D.SHOP_ITEM_PRICE[2];
        World.Do("click ShopItem2 ButtonBuy");
        Assert.NotNull(World.Find("ShopConfirm"));
        World.Do("click ShopConfirm ButtonNo");
        Assert.Equal(D.SHOP_ITEM_PRICE[2], DataManager.miCoin);

        World.Do("open SpinPopup");
        DataManager.items[6].amount = 0;
        World.Do("click SpinPopup ButtonSpin");
        Host.Wait(3.5f);
        Assert.Null(World.Find("SpinResult"));
        UnityEngine.Advertisements.Advertisement.standInReady = false;
        World.Do("click SpinPopup ButtonMovie");
        Assert.Contains("toast: There are no video ads that can be played.", World.Output());
        Assert.Equal(3, DataManager.miDailySpinMovie);
    }

    /// <summary>
    /// ClassToByteArray and ByteArrayToClass round-trip a PlayerData holding a long beyond int
    /// range and a list entry. A BinaryFormatter payload of another type is rejected with
    /// SerializationException.
    /// </summary>
    [Fact]
    public void Saved_games_round_trip_and_refuse_foreign_types()
    {
        World.Start();
        MySavedGame saved = MySavedGame.Instance;
        PlayerData data = new PlayerData { userLevel = 7, userWealth = 123456789012L, startDate = "today" };
        data.weekMoney.Add("10");
        PlayerData back = saved.ByteArrayToClass(saved.ClassToByteArray(data));
        Assert.Equal((7, 123456789012L, "today", "10"), (back.userLevel, back.userWealth, back.startDate, back.weekMoney[0]));

        MemoryStream stream = new MemoryStream();
#pragma warning disable SYSLIB0011
        new BinaryFormatter().Serialize(stream, new System.Collections.Generic.List<int> { 1 });
#pragma warning restore SYSLIB0011
        Assert.Throws<SerializationException>(() => saved.ByteArrayToClass(stream.ToArray()));
    }

    /// <summary>
    /// Before sign-in, OpenForSave starts but never commits, and save-and-quit ends the program
    /// straight away with no error counted.
    /// </summary>
    [Fact]
    public void Before_sign_in_saving_commits_nothing_and_save_and_quit_quits_at_once()
    {
        World.Start();
        World.Do("click MySavedGame OpenForSave SavedGame");
        Assert.Contains("Start OpenForSave", World.Output());
        Assert.DoesNotContain("committed", World.Output());
        World.Do("click MySavedGame OpenForSaveAndQuit SavedGame");
        Assert.True(Engine.quit);
        Assert.Equal(0, Engine.errorCount);
    }

    /// <summary>
    /// Twelve other players score 100 to 1200. The player's 150 is kept over the later 120, and
    /// eleven scores (200 to 1200) beat it, so the player ranks 12th. The top ten are ranks 1 to
    /// 10, led by P11 with 1200.
    /// </summary>
    [Fact]
    public void Leaderboards_keep_the_best_list_the_top_ten_in_order_and_the_player()
    {
        World.Start();
        string board = "board";
        for (int i = 0; i < 12; i++) PlayGamesPlatform.AddOtherScore(board, "p" + i, "P" + i, 100 * i + 100);
        MyGoogle google = MyGoogle.Instance;
        google.SetLeaderboard(board, 150);
        google.SetLeaderboard(board, 120);
        GameObject target = new GameObject("Target");
        // A ResultPopup with an empty rankers array gives the named callback an object to land on.
        target.AddComponent<ResultPopup>().rankers = new Ranker[0];
        google.GetRankTen(board, target, "SetRankScoreBlank");
        Assert.Equal(10, google.rankTop.Count);
        Assert.Equal(Enumerable.Range(1, 10), google.rankTop.Select(r => r.rank));
        Assert.Equal(("P11", "1200"), (google.rankTop[0].name, google.rankTop[0].score));
        Assert.Equal((12, "150", "Player"), (google.rankUser.rank, google.rankUser.score, google.rankUser.name));
    }

    /// <summary>
    /// With a stored best of 5000 and a round ending at 0, no record badge shows and the best is
    /// printed with a thousands separator.
    /// </summary>
    [Fact]
    public void The_result_shows_the_best_when_the_score_is_no_record()
    {
        Game game = World.Round();
        DataManager.LevelScores[0] = 5000;
        game.SetState(enumState.END);
        Host.Wait(2.1f);
        Assert.False(World.Find("NewRecord") != null);
        Assert.Equal("5,000", World.Text("ResultBestScore"));
        Assert.Equal("0", World.Text("ResultScore"));
    }
}

public class SpecialBubbleTests
{
    /// <summary>
    /// The red shot at the centre touches the pumpkin. Afterwards no red or pumpkin is left: four
    /// of the 11 bubbles go and the seven blues stay. Hitting the x cannon special then loads a
    /// cannon, tagged Cannon, into the shooter.
    /// </summary>
    [Fact]
    public void A_pumpkin_takes_the_shots_colour_and_an_x_special_gives_its_item()
    {
        Game game = World.Round();
        enumBubbleKind r = enumBubbleKind.red_zombie, b = enumBubbleKind.blue_ghost;
        World.Lay(r, b, b, b, enumBubbleKind.item_pumpkin, b, b, b, b, r);
        World.Shooter().type = r;
        World.Do("shoot 0 3");
        Host.Wait(1f);
        Assert.DoesNotContain(World.Board(), x => x.type == r || x.type == enumBubbleKind.item_pumpkin);
        Assert.Equal(7, World.Board().Count);

        World.Lay(b, b, b, b, enumBubbleKind.item_x_cannon, b, b, b, b, b);
        World.Shooter().type = r;
        World.Do("shoot 0 3");
        Host.Wait(1.5f);
        Assert.Equal(enumBubbleKind.item_cannon, World.Shooter().type);
        Assert.Equal("Cannon", World.Shooter().tag);
    }

    /// <summary>
    /// Items are added in the order cannon, erase, snow, so BoostButton0 is the cannon, 1 is erase
    /// and 2 is snow. The cannon shot removes two of ten and leaves every collider solid. Snow ends
    /// within 10.1 s, erase clears the board and returns to aiming, and a time stop adds about ten
    /// seconds.
    /// </summary>
    [Fact]
    public void The_cannon_passes_through_and_the_magic_items_work_from_their_buttons()
    {
        Game game = World.Round(enumGameMode.item_unlimit, 7, enumBubbleKind.item_cannon, enumBubbleKind.item_erase, enumBubbleKind.item_snow);
        World.Lay(Enumerable.Repeat(enumBubbleKind.blue_ghost, 10).ToArray());
        World.Do("click BoostButton0 ButtonClicked");
        Host.Wait(1.2f);
        World.Do("shoot 0 3");
        Host.Wait(0.5f);
        Assert.Equal(8, World.Board().Count);
        Assert.All(World.Board(), x => Assert.False(x.GetComponent<Collider2D>().isTrigger));

        World.Do("click BoostButton2 ButtonClicked");
        Assert.True(game.scriptFrozen.objFrost.activeSelf);
        Assert.True(game.scriptTimer.IsActiveItem());
        Host.Wait(10.1f);
        Assert.False(game.scriptFrozen.objFrost.activeSelf);

        World.Do("click BoostButton1 ButtonClicked");
        Host.Wait(3f);
        Assert.Empty(World.Board());
        Assert.Equal(enumState.TARGETING, game.State);

        Host.Wait(8f);
        int remain = game.scriptTimer.GetRemainTime();
        game.UseItem(enumBubbleKind.item_timestop, D.POS_ITEM_BUBBLE, true);
        Host.Wait(0.6f);
        // GetRemainTime returns an int, so a range of 9 to 10 added seconds is accepted.
        Assert.InRange(game.scriptTimer.GetRemainTime(), remain + 9, remain + 10);
    }
}
