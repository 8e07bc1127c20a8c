/*
 * Tracks three daily quests held in DataManager.quests and advances them from game events. A
 * lazily created singleton receives calls for time spent in the app, stage length, play counts and
 * popped bubbles. Each updater scans the three slots and skips any that are not in the playing
 * state. It adds progress to the first matching quest and marks it complete when its count reaches
 * D.QUEST_GOAL_COUNT. CheckQuest rerolls all three slots when the stored date is not today, and
 * GiveQuestReward pays out a quest by its data index.
 */
using System;
using UnityEngine;
using halloween;

public class QuestManager
{
    static QuestManager instance;
    public static QuestManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new QuestManager();
            }

            return instance;
        }
    }
    DateTime timeGameStart;
    DateTime timeStageStart;
    bool mbSetGameStartTime = false;

    /// <summary>
    /// The first call only records the start. Each later call adds the whole seconds since the
    /// previous call and restarts the clock, so each stretch of time is counted once.
    /// </summary>
    public void CheckStayTime()
    {
        if(!mbSetGameStartTime)
        {
            SetStayTime();
            return;
        }

        // The cast truncates the fraction; for example, 59.9 s adds 59.
        TimeSpan term = DateTime.Now - timeGameStart;

        UpdateQuestStayTime((int)term.TotalSeconds);
        DataManager.Instance.Save();

        timeGameStart = DateTime.Now;
    }

    void SetStayTime()
    {
        mbSetGameStartTime = true;
        timeGameStart = DateTime.Now;
    }

    public void SetPlayTime()
    {
        timeStageStart = DateTime.Now;
    }

    public void CheckPlayTime()
    {
        // SetPlayTime must have been called at stage start; otherwise timeStageStart is the
        // default DateTime and the span covers centuries.
        TimeSpan term = DateTime.Now - timeStageStart;

        // Whole minutes in total, so a stage of 1 h 5 min reports 65.
        UpdateQuestPlayTime((int)term.TotalMinutes);
        DataManager.Instance.Save();

        timeStageStart = DateTime.Now;
    }

    public void CheckQuest()
    {
        // strDate holds a DateTime.ToBinary value written as a decimal string, which is how
        // ResetQuest stores it; slot 0's date stands for all three slots.
        long miDate = Convert.ToInt64(DataManager.quests[0].strDate);
        DateTime quest = DateTime.FromBinary(miDate);
        DateTime now = DateTime.Now;

        // Only the calendar date is compared, so any call after local midnight triggers the reset,
        // even one a minute later.
        if (quest.Date != now.Date)
        {
            DataManager.Instance.ResetDailyCount();
            ResetQuest();
        }
    }

    void ResetQuest()
    {
        // Random.Range with ints excludes the upper bound, so slot 0 draws 0–9, slot 1 draws 10–17
        // and slot 2 draws 18–29.
        int miQuestIndex = UnityEngine.Random.Range(0, 10);
        for (int i = 0; i < 3; i++)
        {
            if (i == 0)
                miQuestIndex = UnityEngine.Random.Range(0, 10);
            else if (i == 1)
                miQuestIndex = UnityEngine.Random.Range(10, 18);
            else
                miQuestIndex = UnityEngine.Random.Range(18, 30);

            // Each new quest starts in the playing state with progress 0 and the current
            // timestamp.
            DataManager.quests[i] = new ST_QUEST(miQuestIndex, QuestState.playing, DateTime.Now.ToBinary().ToString(), 0);
        }
        DataManager.Instance.Save();
    }

    public void UpdateQuestPlayCount(QuestType _type, int _amount)
    {
        int miIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            // Completed and received quests are skipped, so a quest's progress stops once it
            // completes.
            if (DataManager.quests[i].state != QuestState.playing) continue;

            miIndex = DataManager.quests[i].miIndex;
            if (_type == D.QUEST_TYPE[miIndex])
            {
                DataManager.quests[i].miCurrent += _amount;
                if (DataManager.quests[i].miCurrent >= D.QUEST_GOAL_COUNT[miIndex])
                {
                    DataManager.quests[i].state = QuestState.complete;
                }
                // The method returns after the first matching quest, so only one slot advances
                // even if two share the type.
                return;
            }
        }
    }
    public void UpdateQuestStayTime(int _amount)
    {
        int miIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            if (DataManager.quests[i].state != QuestState.playing) continue;

            miIndex = DataManager.quests[i].miIndex;
            if (D.QUEST_TYPE[miIndex] == QuestType.stay_time)
            {
                if (DataManager.quests[i].state != QuestState.playing) return;

                DataManager.quests[i].miCurrent += _amount;
                if (DataManager.quests[i].miCurrent >= D.QUEST_GOAL_COUNT[miIndex])
                {
                    DataManager.quests[i].state = QuestState.complete;
                }
                return;
            }
        }
    }
    public void UpdateQuestPlayTime(int _amount)
    {
        int miIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            if (DataManager.quests[i].state != QuestState.playing) continue;

            miIndex = DataManager.quests[i].miIndex;
            if (D.QUEST_TYPE[miIndex] == QuestType.one_game_time)
            {
                if (DataManager.quests[i].state != QuestState.playing) return;

                // This assigns rather than adds, so the latest stage's minutes replace the
                // previous value. For example, a 12-minute stage followed by a 5-minute one leaves
                // 5.
                DataManager.quests[i].miCurrent = _amount;
                if (DataManager.quests[i].miCurrent >= D.QUEST_GOAL_COUNT[miIndex])
                {
                    DataManager.quests[i].state = QuestState.complete;
                }
                return;
            }
        }
    }

    public void UpdateQuestBubble(int[] _colors, int[] _patterns)
    {
        int miIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            if (DataManager.quests[i].state != QuestState.playing) continue;

            miIndex = DataManager.quests[i].miIndex;
            if (D.QUEST_TYPE[miIndex] == QuestType.color)
            {
                // _colors and _patterns are indexed by the quest's bubble index, so each array
                // must cover every index D.QUEST_BUBBLE_INDEX can hold.
                DataManager.quests[i].miCurrent += _colors[D.QUEST_BUBBLE_INDEX[miIndex]];
                if (DataManager.quests[i].miCurrent >= D.QUEST_GOAL_COUNT[miIndex])
                {
                    DataManager.quests[i].state = QuestState.complete;
                }
                // break ends the scan after the first color or pattern quest, even if a later slot
                // has the other type.
                break;
            }
            if (D.QUEST_TYPE[miIndex] == QuestType.pattern)
            {
                DataManager.quests[i].miCurrent += _patterns[D.QUEST_BUBBLE_INDEX[miIndex]];
                if (DataManager.quests[i].miCurrent >= D.QUEST_GOAL_COUNT[miIndex])
                {
                    DataManager.quests[i].state = QuestState.complete;
                }
                break;
            }
        }
    }

    public int GetCompleteCount()
    {
        int miCount = 0;
        for (int i = 0; i < 3; i++)
        {
            // Only quests that are finished but not yet claimed are counted; received ones are
            // not.
            if (DataManager.quests[i].state == QuestState.complete)
            {
                miCount++;
            }
        }

        return miCount;
    }

    public void GiveQuestReward(int _questIndex)
    {
        int miDataIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            miDataIndex = DataManager.quests[i].miIndex;
            // Matching uses the quest's data index, not the slot number; the first slot holding it
            // is marked received and paid in coins or spins.
            if (miDataIndex == _questIndex)
            {
                DataManager.quests[i].state = QuestState.received;
                if (D.QUEST_REWARD_TYPE[_questIndex] == QuestRewardType.coin)
                {
                    DataManager.Instance.AddCoin(D.QUEST_REWARD[_questIndex]);
                }
                else
                {
                    DataManager.Instance.AddSpin(D.QUEST_REWARD[_questIndex]);
                }

                return;
            }
        }
    }
}
