/*
 * Shows the end-of-game result: score, best score, level and a three-row leaderboard slice around
 * the player, plus continue and leaderboard buttons. Enabling the popup records the stage time and
 * the play-count quests. SetLevelInfo then stores the record, requests rank data and fills the
 * texts. Rank data comes back through RankReceived, whose name is handed to MyGoogle along with
 * this popup's GameObject. Without auth, every ranker row is blanked instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace halloween
{
    public class ResultPopup : Popup
    {
        public GameObject objNewRecord;
        public Text txtScore;
        public Text txtBestScore;
        public Text txtLevel;
        public Sprite[] sprProfiles;
        public Image[] imgProfiles;

        private GameData game;
        private bool isBest = false;

        public Ranker[] rankers;

        void OnEnable()
        {
            // This closes the stage timer started by QuestManager.SetPlayTime, feeding the
            // one-game-time quest.
            QuestManager.Instance.CheckPlayTime();

            // Every game counts toward the daily-play quest, and then once more toward the quest
            // for its mode.
            QuestManager.Instance.UpdateQuestPlayCount(QuestType.daily_play, 1);
            // basic_play is the fallback for any mode not listed in the switch.
            QuestType mode = QuestType.basic_play;

            switch (DataManager.gameMode)
            {
                case enumGameMode.basic:
                    mode = QuestType.basic_play;
                    break;
                case enumGameMode.basic_time:
                    mode = QuestType.basic_time_play;
                    break;
                case enumGameMode.basic_item:
                    mode = QuestType.basic_item_play;
                    break;
                case enumGameMode.item_limit:
                    mode = QuestType.limit_item_play;
                    break;
                case enumGameMode.item_unlimit:
                    mode = QuestType.unlimit_item_play;
                    break;
            }

            QuestManager.Instance.UpdateQuestPlayCount(mode, 1);
            DataManager.Instance.Save();
        }

        void GetRankInfo()
        {
            if (!MyGoogle.Instance.CompleteAuth())
            {
                SetRankScoreBlank();
                return;
            }

            // The leaderboard id is chosen by level index, so GOOGLE_LEADERBOARD_LEVELS needs an
            // entry for each level.
            MyGoogle.Instance.GetRankTen(MyConst.GOOGLE_LEADERBOARD_LEVELS[DataManager.miCurrentLevel], base.gameObject, "RankReceived");
        }

        public void RankReceived()
        {
            string strName = MyGoogle.Instance.PlayerDisplayName;
            string strId = MyGoogle.Instance.PlayerID;
            List<S_Rank> ranks = MyGoogle.Instance.rankTop;

            if (ranks.Count <= 0)
            {
                SetRankScoreBlank();
                return;
            }

            int Count = ranks.Count;
            int miIndex = 0;

            // Row 1 always shows the player, row 0 the rank above and row 2 the rank below; if the
            // player's name is not in the list, the rows are left unchanged.
            for (int i = 0; i < Count; i++)
            {
                if (ranks[i].name.Equals(strName))
                {
                    miIndex = i;
                    
                    // When the player is first, row 0 is blanked and row 2 shows the next rank if
                    // one exists.
                    if (miIndex == 0)
                    {
                        imgProfiles[0].enabled = false;
                        rankers[0].SetBlank();
                        rankers[1].SetRank(ranks[i]);

                        if (Count > 1)
                        {
                            imgProfiles[1].enabled = true;
                            imgProfiles[1].sprite = GetRandomProfile();
                            rankers[2].SetRank(ranks[i + 1]);
                        }
                        else
                        {
                            imgProfiles[1].enabled = false;
                            rankers[2].SetBlank();
                        }                     
                    }
                    else if (Count - 1 == miIndex)
                    {
                        // When the player is last and someone is above, the row below is left
                        // blank.
                        imgProfiles[0].enabled = true;
                        imgProfiles[0].sprite = GetRandomProfile();

                        imgProfiles[1].enabled = true;
                        imgProfiles[1].sprite = GetRandomProfile();

                        rankers[0].SetRank(ranks[i - 1]);
                        rankers[1].SetRank(ranks[i]);
                        rankers[2].SetBlank();
                    }
                    else
                    {
                        // When the player is in the middle, both neighbours exist, so ranks[i - 1]
                        // and ranks[i + 1] stay in range.
                        imgProfiles[0].enabled = true;
                        imgProfiles[0].sprite = GetRandomProfile();

                        imgProfiles[1].enabled = true;
                        imgProfiles[1].sprite = GetRandomProfile();

                        rankers[0].SetRank(ranks[i - 1]);
                        rankers[1].SetRank(ranks[i]);
                        rankers[2].SetRank(ranks[i + 1]);                       
                    }
                    break;
                }
            }
        }

        Sprite GetRandomProfile()
        {
            // Range with int bounds excludes the top value, so it picks any valid index of
            // sprProfiles.
            int miIndex = UnityEngine.Random.Range(0, sprProfiles.Length);
            return sprProfiles[miIndex];
        }

        public void SetRankScoreBlank()
        {
            int iCount = rankers.Length;
            for(int i = 0; i < iCount; i++)
            {
                rankers[i].SetBlank();
            }
        }

        public void SetLevelInfo(GameData _game)
        {
            game = _game;
            // SetRecord reports whether this score is a new best, which decides the texts SetText
            // shows.
            isBest = DataManager.Instance.SetRecord(DataManager.miCurrentLevel, game.Score, Game.instance.scriptTimer.GetTotalPlayTime());
            GetRankInfo();

            SetText();

            DataManager.Instance.UpdateQuestCount();
            DataManager.Instance.UpdateToolTipCount();
        }

        void SetText()
        {
            if(!isBest)
            {
                SoundManager.Instance.PlayEffect(enumSound.Result_Normal);
                objNewRecord.SetActive(false);
                // n0 formats with group separators and no decimals; for example, 12345 shows as
                // "12,345" in an English culture.
                txtScore.text = string.Format("{0:n0}", game.Score);
                txtBestScore.text = string.Format("{0:n0}", DataManager.Instance.GetScore(DataManager.miCurrentLevel));
            }
            else
            {
                SoundManager.Instance.PlayEffect(enumSound.Result_NewRecord);
                objNewRecord.SetActive(true);
                txtScore.text = string.Format("{0:n0}", game.Score);
                // On a new best, the separate best-score text is emptied, because the score shown
                // is the best.
                txtBestScore.text = string.Empty;
            }

            // miCurrentLevel is zero-based, so level index 0 shows "Level 1".
            txtLevel.text = string.Format("Level {0}", DataManager.miCurrentLevel + 1);
        }

        public void ButtonRanking()
        {
            SoundManager.Instance.PlayEffect(enumSound.Button);

            if (!MyGoogle.Instance.CompleteAuth())
            {
                ToastManager.instance.ShowToast("Please Google Play Login.");
            }

            // The leaderboard is opened even after the login toast is shown.
            MyGoogle.Instance.OpenLeaderBoard(MyConst.GOOGLE_LEADERBOARD_LEVELS[DataManager.miCurrentLevel]);
        }

        public void ButtonContinue()
        {
            // A game can be continued only once; an earlier continue makes miContinueCount
            // positive and blocks this one.
            if (Game.instance.miContinueCount > 0)
            {
                ToastManager.instance.ShowToast("You can only do this one.");
                return;
            }

            if (!ADInfo.Instance.IsReadyVideo())
            {
                ToastManager.instance.ShowToast("There are no video ads that can be played.");
                return;
            }

            // Close runs before ContinuePlay, so the popup is gone when play resumes; the game
            // music then restarts.
            Close();
            Game.instance.ContinuePlay();
            SoundManager.Instance.PlayBGM(enumBgm.Game);
        }
    }
}
