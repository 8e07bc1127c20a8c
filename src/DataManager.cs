/*
 * Holds the player's saved progress and settings in static fields and moves them to and from
 * PlayerPrefs, reached through a lazily created singleton. Load runs once. It reads the flags,
 * then either sets up first-run level state or reads saved levels and tooltip progress, then reads
 * items, hearts, coins and quests, and ends by calling Save. During play, AddBubbleCount tallies
 * removed bubbles. UpdateToolTipCount then adds them to the tooltip count and opens the next
 * locked level once the target is met. AddItem and ReduceItem save items at once; most other
 * setters change fields only until Save runs.
 */
using System.Collections;
using System;
using UnityEngine;

public class DataManager
{
    private static DataManager instance;

    public static bool mbCreate = false;
	public static bool mbEffect = true;
	public static bool mbMusic = true;
    public static bool mbAlarm = true;
    public static bool mbIntro = false;
    public static bool mbReviewed = false;

	public static enumLevelState[] LevelStates = new enumLevelState[D.MAX_LEVEL];
	public static int[] LevelScores = new int[D.MAX_LEVEL];
	public static int[] LevelPlayTimes = new int[D.MAX_LEVEL];

	public static int[] miaItemCount = new int[D.ITEM_KIND];
	public static int miHeart = 0;
	public static int miCoin = 0;
    public static int miSpin = 0;
    public static int miDailySpinMovie = 3;
    public static int miHeartTimeElapsed = 0;
	public static string msLastHeartTime = "0";

	public static int miCurrentLevel = 0;

	public static bool mbLoaded = false;

	public static ST_QUEST[] quests;
	public static ST_ITEM[] items; 


	public static int miTooltipColor;
	public static int miTooltipPattern;	
	public static int miTooltipTargetCount;
	public static int miTooltipCurrentCount;
	public static int miTooltipTempCount;

	/// <summary>
	/// These are per-game tallies of removed bubbles by pattern and by color, indexed 0 to 5.
	/// Unlike most state here, they are instance fields and are never written to PlayerPrefs.
	/// </summary>
	private int[] miaRemovedPattern = new int[6];
	private int[] miaRemovedColor = new int[6];

	/// <summary>
	/// Holds the power-up kinds picked for the next game, stored as boxed enumBubbleKind values.
	/// </summary>
	public static ArrayList listItemSelected;

    public static enumGameMode gameMode = enumGameMode.basic;

    public static bool mbRewardVideo = false;

    public halloween.SpinPopup scriptSpin;

	private DataManager() {          
    }

	/// <summary>
	/// Creates the single instance on first access and also makes sure listItemSelected exists.
	/// This lets CheckItemSelected and ClearItemSelected use the list without their own null check.
	/// </summary>
	public static DataManager Instance
    {
        get
        {
            if (instance == null) 
			{   
				instance = new DataManager();
			}
			if (null == listItemSelected) 
			{
				listItemSelected = new ArrayList ();
			}
            return instance;
        }
    }  

	public void Load()
	{
		// After the first full load this returns early, so repeated calls do not overwrite
		// in-memory changes with stored values.
		if (mbLoaded) 
		{
			return;
		}

        // Each flag is stored as 1 or 0. The second argument is used when the key is missing, so
        // effect, music and alarm default to on and the others to off.
        if (PlayerPrefs.GetInt("mbCreate", 0) == 1)
        {
            mbCreate = true;
        }
        else
        {
            mbCreate = false;
        }

        if (PlayerPrefs.GetInt("mbEffect", 1) == 1)
        {
            mbEffect = true;
        }
        else
        {
            mbEffect = false;
        }

        if (PlayerPrefs.GetInt("mbMusic", 1) == 1)
        {
            mbMusic = true;
        }
        else
        {
            mbMusic = false;
        }

        if (PlayerPrefs.GetInt("mbAlarm", 1) == 1)
        {
            mbAlarm = true;
        }
        else
        {
            mbAlarm = false;
        }

        if (PlayerPrefs.GetInt("mbIntro", 0) == 1)
        {
            mbIntro = true;
        }
        else
        {
            mbIntro = false;
        }

        if (PlayerPrefs.GetInt("mbReviewed", 0) == 1)
        {
            mbReviewed = true;
        }
        else
        {
            mbReviewed = false;
        }

        miCurrentLevel = PlayerPrefs.GetInt("miCurrentLevel", 0);

        // The alarm setting is applied on every load. A repeating alarm is set when the setting is
        // on, alarm 107 is removed when it is off, and alarm 103 is removed either way.
        if (DataManager.mbAlarm)
        {
            UModule.instance.SetAlarmRepeat ("Would you like to challenge the best witch now?", 86400000L);
        }
        else
        {
            UModule.instance.RemoveAlarm(107);
        }
        UModule.instance.RemoveAlarm (103);

        // A missing mbCreate key means a first run. In that case every level is reset with level 0
        // opened and the first tooltip target is made, and no saved arrays are read. Setting
        // mbCreate here lets the closing Save record that setup.
        if (!mbCreate)
		{			
			mbCreate = true;
            InitLevelStateAndScore();
            MakeTooltip();
        }
        else
		{            
            LoadUsedListAndScore();
			LoadTooltip();
        }

		for (int a = 0; a < D.ITEM_KIND; a++) {
			// Each power-up count defaults to 3 when its key is missing; hearts default to 5 and
			// coins to 0.
			miaItemCount [a] = PlayerPrefs.GetInt ("miaItemCount" + a, 3);
		}
		miHeart = PlayerPrefs.GetInt ("miHeart", 5);
		miCoin =  PlayerPrefs.GetInt ("miCoin", 0);
        miDailySpinMovie = PlayerPrefs.GetInt("miDailySpinMovie", 3);

        DateTime now = DateTime.Now;
        // With no saved value, the last heart time becomes now, stored as DateTime.ToBinary text.
        // All heart fields are read before HeartManager.CheckHeart runs.
        msLastHeartTime = PlayerPrefs.GetString ("msLastHeartTime", now.ToBinary().ToString());
		miHeartTimeElapsed = PlayerPrefs.GetInt ("miHeartTimeElapsed", 0);
		HeartManager.Instance.CheckHeart ();

		LoadQuest ();
		LoadItems ();

        // Saving right after loading writes every default back, so later loads find all keys.
        // mbLoaded is set only after that save.
        Save();
		mbLoaded = true;
	}

	/// <summary>
	/// Writes each section under its own keys and finishes with PlayerPrefs.Save to flush them to
	/// disk.
	/// </summary>
	public void Save()
	{
		if (mbCreate)
        {
            PlayerPrefs.SetInt("mbCreate", 1);
        }
        else
        {
            PlayerPrefs.SetInt("mbCreate", 0);
        }

        if (mbEffect)
        {
            PlayerPrefs.SetInt("mbEffect", 1);
        }
        else
        {
            PlayerPrefs.SetInt("mbEffect", 0);
        }

        if (mbMusic)
        {
            PlayerPrefs.SetInt("mbMusic", 1);
        }
        else
        {
            PlayerPrefs.SetInt("mbMusic", 0);
        }

        if (mbAlarm)
        {
            PlayerPrefs.SetInt("mbAlarm", 1);
        }
        else
        {
            PlayerPrefs.SetInt("mbAlarm", 0);
        }

        if (mbIntro)
        {
            PlayerPrefs.SetInt("mbIntro", 1);
        }
        else
        {
            PlayerPrefs.SetInt("mbIntro", 0);
        }

        if (mbReviewed)
        {
            PlayerPrefs.SetInt("mbReviewed", 1);
        }
        else
        {
            PlayerPrefs.SetInt("mbReviewed", 0);
        }

        PlayerPrefs.SetInt("miCurrentLevel", miCurrentLevel);

        SaveLevelStateAndScore ();
        SaveTooltip ();
		for (int a = 0; a < D.ITEM_KIND; a++) 
		{
            PlayerPrefs.SetInt("miaItemCount" + a, miaItemCount[a]);
        }
        PlayerPrefs.SetInt("miHeart", miHeart);
        PlayerPrefs.SetInt("miCoin", miCoin);
        PlayerPrefs.SetInt("miDailySpinMovie", miDailySpinMovie);
        PlayerPrefs.SetString("msLastHeartTime", msLastHeartTime);
        PlayerPrefs.SetInt ("miHeartTimeElapsed", miHeartTimeElapsed);

        SaveQuest ();
		SaveItems ();
        
        PlayerPrefs.Save();
    }

    private void InitLevelStateAndScore()
    {
        for (int i = 0; i < D.MAX_LEVEL; i++)
        {
			LevelStates[i] = enumLevelState.locked;
			LevelScores[i] = 0;
			LevelPlayTimes[i] = 0;
        }
		// Only the first level starts opened; every other level is locked with zero score and zero
		// play time.
		LevelStates[0] = enumLevelState.opened;
    }

    private void LoadUsedListAndScore()
    {
        for (int i = 0; i < D.MAX_LEVEL; i++)
        {
			// Missing keys read as 0, which is then cast to enumLevelState.
			LevelStates[i] = (enumLevelState) PlayerPrefs.GetInt("LevelStates" + i, 0);
			LevelScores[i] = PlayerPrefs.GetInt("LevelScores" + i, 0);
			LevelPlayTimes[i] = PlayerPrefs.GetInt("LevelPlayTimes" + i, 0);
		}
	}

	private void SaveLevelStateAndScore()
    {
        for (int i = 0; i < D.MAX_LEVEL; i++)
        {
			PlayerPrefs.SetInt("LevelStates" + i, (int) LevelStates[i]);
            PlayerPrefs.SetInt("LevelScores" + i, LevelScores[i]);
			PlayerPrefs.SetInt("LevelPlayTimes" + i, LevelPlayTimes[i]);
        }
    }

	/// <summary>
	/// Scans from the highest level down and returns the first opened one. With levels 0 to 2
	/// opened and the rest locked, it returns 2. It returns 0 when no level is opened.
	/// </summary>
	public int GetLastOpened()
	{
		for (int a = D.MAX_LEVEL - 1; a > -1; a--) {
			if (LevelStates [a] == enumLevelState.opened) {
				return a;
			}
		}
		return 0;
	}

	/// <summary>
	/// Opens the lowest-numbered locked level and stops; nothing changes when no level is locked.
	/// </summary>
	public void OpenLastLevel()
	{
		for (int i = 0; i < D.MAX_LEVEL; i++)
		{
			if(LevelStates[i] == enumLevelState.locked)
			{
				LevelStates [i] = enumLevelState.opened;
				break;
			}
		}
	}

	/// <summary>
	/// The next unlock needs 50 times the index of the next level; with level 3 the last opened,
	/// the target is 50 * 4 = 200. Once every level is open no new target is set and the old one stays.
	/// </summary>
	public void MakeTooltip()
	{
		int index = GetLastOpened () + 1;
		if (index >= D.MAX_LEVEL) 
		{
			return;
		}
		miTooltipTargetCount = 50 * index;
		miTooltipCurrentCount = 0;
	}

	public void LoadTooltip()
    {
		// Missing keys read as -1.
		miTooltipTargetCount = PlayerPrefs.GetInt("miTooltipTargetCount", -1);
		miTooltipCurrentCount = PlayerPrefs.GetInt("miTooltipCurrentCount", -1);	
    }
	
	public void SaveTooltip()
    {		
		PlayerPrefs.SetInt("miTooltipTargetCount", miTooltipTargetCount);		
		PlayerPrefs.SetInt("miTooltipCurrentCount", miTooltipCurrentCount);
    }

	
	/// <summary>
	/// Bubble kinds below item_time encode color and pattern as kind = color * 6 + pattern; kind
	/// 14 is color 2, pattern 2.
	/// </summary>
	public void AddBubbleCount(enumBubbleKind _kind)
	{
		if (_kind >= enumBubbleKind.item_time) {
			return;
		}
		int i_cIndex = (int) _kind / 6;
		int i_pIndex = (int) _kind % 6;
		miaRemovedPattern [i_pIndex]++;
		miaRemovedColor [i_cIndex]++;
		miTooltipTempCount++;		
	}
	
	/// <summary>
	/// Adds the bubbles tallied by AddBubbleCount since the last check to the running count, then
	/// lets CheckTooltip unlock a level and clear the tally.
	/// </summary>
	public void UpdateToolTipCount()
	{
		miTooltipCurrentCount += miTooltipTempCount;		
		CheckTooltip ();
	}
	
	public void ResetQuestCount()
	{
		for (int i = 0; i < 6; i++) {
			miaRemovedColor [i] = 0;
			miaRemovedPattern [i] = 0;
		}
	}
	
	public void CheckTooltip()
	{
		// Example: with a target of 100 and a count of 120, the next locked level opens.
		// MakeTooltip then sets a new target from it and zeroes the count, so the surplus 20 is
		// not carried over.
		if (miTooltipCurrentCount >= miTooltipTargetCount) 
		{
			OpenLastLevel();
			MakeTooltip();
		}
		// The tally is cleared whether or not a level opened, and Save persists the count and any
		// newly opened level.
		miTooltipTempCount = 0;
		Save ();
	}
	
	/// <summary>
	/// Passes this game's color and pattern tallies to QuestManager and saves; ResetQuestCount is
	/// what zeroes the tallies.
	/// </summary>
	public void UpdateQuestCount() {
		QuestManager.Instance.UpdateQuestBubble(miaRemovedColor, miaRemovedPattern);
		Save ();
	}
	public void LoadItems()
	{
		// The array is created on first use, and its slots are filled from stored amounts that
		// default to 3.
		if (null == items) {
			items = new ST_ITEM[ D.ITEM_KIND ];
		}

		for (int i = 0; i < D.ITEM_KIND; i++) {
			// Power-up kinds are assumed to sit at consecutive enum values from item_snow, in the
			// same order as miaItemCount.
			items [i].kind = enumBubbleKind.item_snow + i;
			// The key is built from the enum member's name, for example item_snow_amount, so
			// renaming a member loses its stored amount.
			items [i].amount = PlayerPrefs.GetInt (string.Format ("{0}_amount", items [i].kind), 3);
		}
	}
	
	public void SaveItems()
	{	
		if (null == items) {
			items = new ST_ITEM[ D.ITEM_KIND ];
		}
		
		for (int i = 0; i < D.ITEM_KIND; i++) {			
			PlayerPrefs.SetInt (string.Format("{0}_amount", items[i].kind), items[i].amount);
		}
	}

	/// <summary>
	/// Decrements the first slot with a matching kind, then saves all items. An unknown kind
	/// changes nothing but still saves. No lower bound is applied to the amount.
	/// </summary>
	public void ReduceItem( enumBubbleKind _kind )
	{
		for (int i = 0; i < D.ITEM_KIND; i++) {
			if( items[i].kind == _kind )
			{
				items[i].amount--;
				break;
			}
		}
		SaveItems ();
	}

	public void AddItem( enumBubbleKind _kind, int _amount )
	{
		for (int i = 0; i < D.ITEM_KIND; i++) {
			if( items[i].kind == _kind )
			{	
				items[i].amount += _amount;
				break;
			}
		}
		SaveItems ();
	}

	/// <summary>
	/// Returns the matching slot, or slot 0 when no slot has that kind.
	/// </summary>
	public ST_ITEM GetItemByKind( enumBubbleKind _kind )
	{	
		int index = 0;
		for (int i = 0; i < D.ITEM_KIND; i++) {
			if( items[i].kind == _kind )
			{
				index = i;
				break;
			}
		}
		return items [index];
	}

	
	public void LoadQuest()
	{
		if (null == quests) {
			// There are always three quest slots, each stored under keys suffixed 0 to 2.
			quests = new ST_QUEST[3];
		}

		string date = "0";
		for (int i = 0; i < 3; i++) 
		{
			date = PlayerPrefs.GetString("strDate" + i);
			// A missing key reads as an empty string, and any blank date is kept as "0".
			date = (0 == date.Trim ().Length) ? "0" : date;
			quests [i] = new ST_QUEST (
					PlayerPrefs.GetInt ("QuestIndex" + i, 0), 
					(QuestState) PlayerPrefs.GetInt("QuestState" + i, 0), 
					date, 
					PlayerPrefs.GetInt("miCurrent" + i, 0) 
			);
		}            
	}
	

	public void CheckQuest()
	{
		for (int i = 0; i < 3; i++) {
			// Only logs each quest slot's fields; no state changes.
			Debug.Log (string.Format("CheckQuest {0}: {1}, {2}, {3}, {4}", i, quests[i].miIndex, quests[i].state, quests[i].strDate, quests[i].miCurrent));
		}
	}
	
	public void SaveQuest()
	{	
		if (null == quests) {
			quests = new ST_QUEST[3];			
		}

		for (int i = 0; i < 3; i++) 
		{
			PlayerPrefs.SetInt ("QuestIndex" + i, quests [i].miIndex);
			PlayerPrefs.SetInt ("QuestState" + i, (int) quests [i].state);            
			PlayerPrefs.SetString ("strDate" + i, quests [i].strDate);
			PlayerPrefs.SetInt ("miCurrent" + i, quests [i].miCurrent);   
		}            
	}   

	/// <summary>
	/// When signed in, the score goes to the total leaderboard on every call. It is stored, and
	/// sent to the per-level board, only for a new best. The comparison is strict: a stored 1200
	/// and a new 1200 returns false and keeps the old time.
	/// </summary>
	public bool SetRecord(int _level, int _score, int _time)
    {
		if (MyGoogle.Instance.CompleteAuth()) 
		{
			MyGoogle.Instance.SetLeaderboard ("YOUR_TOTAL_LEADERBOARD_ID", _score);
		}
		if (LevelScores[_level] < _score) 
		{
			LevelScores[_level] = _score;
			LevelPlayTimes[_level] = _time;

			if (MyGoogle.Instance.CompleteAuth()) 
			{		
				MyGoogle.Instance.SetLeaderboard (MyConst.GOOGLE_LEADERBOARD_LEVELS[_level], _score);			
			}
			return true;
		}
		return false;
    }
    
    public int GetScore(int _level)
    {
		return LevelScores[_level];
    }

	public void AddHeart()
	{
		miHeart++;
		// Hearts are capped at D.NUMBER_MAX, so a single add never goes past the cap.
		if (miHeart > D.NUMBER_MAX) 
		{
			miHeart = D.NUMBER_MAX;
		}
	}

	public void AddHeart(int _count)
	{
		miHeart += _count;
		if (miHeart > D.NUMBER_MAX) 
		{
			miHeart = D.NUMBER_MAX;
		}
	}

	public void ReduceHeart()
	{	
		// The count is floored at 0, and HeartManager.CheckHeart runs after every decrement; the
		// add methods do not call it.
		miHeart--;
		if (miHeart <= 0)
		{
			miHeart = 0;
		}
		HeartManager.Instance.CheckHeart();
	}

	public void AddCoin( int _count )
	{
		miCoin += _count;
		// Coins share the D.NUMBER_MAX cap with hearts.
		if (miCoin > D.NUMBER_MAX) 
		{
			miCoin = D.NUMBER_MAX;
		}
	}

	public void ReduceCoin( int _count )
	{
		// A cost above the balance leaves 0 rather than a negative value: 3 minus 5 gives 0.
		miCoin -= _count;
		if (miCoin <= 0)
		{
			miCoin = 0;
		}
	}

	/// <summary>
	/// The toggles only flip the static flag, which lasts across sessions only once Save runs.
	/// </summary>
	public void ToggleMusic() 
	{ 
		mbMusic = !mbMusic; 
	}

	public void ToggleEffect() 
	{ 
		mbEffect = !mbEffect; 
	}

    public void ToggleNotification() 
    { 
        mbAlarm = !mbAlarm; 
    }

	public void AddSelectedItem(enumBubbleKind _kind)
	{
		if (null == listItemSelected) 
		{
			listItemSelected = new ArrayList ();
		}

		// Adding a kind that is already present changes nothing, so each kind appears at most
		// once.
		if (listItemSelected.Contains (_kind) == false) {
			listItemSelected.Add (_kind);
		}
	}

	public void RemoveSelectedItem(enumBubbleKind _kind)
	{
		if (null == listItemSelected) 
		{
			listItemSelected = new ArrayList ();
		}

		if (listItemSelected.Contains(_kind)) {
			listItemSelected.Remove (_kind);
		}
	}

	public bool CheckItemSelected(enumBubbleKind _kind)
	{
		if (true == listItemSelected.Contains (_kind)) {
			return true;
		}

		return false;
	}

	public void ClearItemSelected()
	{
		listItemSelected.Clear ();
	}

    public void GiveWheelBonus( enumWheelItem _item )
    {
        // Each wheel result adds one coin, one heart or one of a power-up; random_bonus grants one
        // of each of the four power-ups. Item changes are saved at once through AddItem, but coin
        // and heart changes are not.
        switch (_item)
        {
            case enumWheelItem.coin: AddCoin(1); break;
            case enumWheelItem.heart: AddHeart(); break;
            case enumWheelItem.eyebubble: AddItem(enumBubbleKind.item_eyebomb, 1); break;
            case enumWheelItem.pumpkin: AddItem(enumBubbleKind.item_pumpkin, 1); break;
            case enumWheelItem.time_stop: AddItem(enumBubbleKind.item_timestop, 1); break;            
            case enumWheelItem.snow: AddItem(enumBubbleKind.item_snow, 1); break;
            case enumWheelItem.random_bonus: 
            {
                AddItem(enumBubbleKind.item_eyebomb, 1);
                AddItem(enumBubbleKind.item_pumpkin, 1);
                AddItem(enumBubbleKind.item_timestop, 1);
                AddItem(enumBubbleKind.item_snow, 1);
            }
            break;
            case enumWheelItem.blank: break;
        }
    }

	public void ResetDailyCount()
	{
	    // A spin is granted only when none is left: a stock of 2 stays 2, while a stock of 0
	    // becomes 1. The daily movie count is then reset to 3.
	    AddDailySpin();
	    miDailySpinMovie = 3;
	}

    public void AddSpin(int _amount)
    {
        AddItem(enumBubbleKind.item_wheel, _amount);
    }

    public void AddSpinCount()
    {
        AddItem(enumBubbleKind.item_wheel, 1);
    }

    public void AddDailySpin()
    {
        if (0 >= GetItemByKind(enumBubbleKind.item_wheel).amount)
        {
            AddItem(enumBubbleKind.item_wheel, 1);
        }
    }

    public void ReduceSpinCount()
    {
        ReduceItem(enumBubbleKind.item_wheel);
    }    

    public void ReduceDailySpinMovie()
    {
        // The count is floored at 0 and not saved here.
        miDailySpinMovie--;
        if (miDailySpinMovie <= 0)
        {
            miDailySpinMovie = 0;
        }
    }  

    public void GiveReward()
    {
        // Clearing mbRewardVideo first means the reward is granted once per set flag; a second
        // call adds nothing until the flag is set again. The spin popup text is refreshed only
        // when scriptSpin has been assigned.
        if (DataManager.mbRewardVideo)
        {
            DataManager.mbRewardVideo = false;
            AddSpinCount();        
            Save();
            if (null != scriptSpin)
            {
                scriptSpin.SetText();
            }
        }
    }

    public void FailReward()
    {
    }
}
