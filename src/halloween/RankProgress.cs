/*
 * Moves a progress bar and a user marker toward the next leaderboard score while a game runs.
 * SetInfo stores the GameData and an ascending list of target scores, which arms FixedUpdate. On
 * each fixed step, UpdateProgress compares the points gained since the current segment began with
 * the gap to the next target, and moves on to the next score once it is reached. MakeScores builds
 * such a list from the top ranks in MyGoogle, or from the local best when none are available.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace halloween
{
    /// <summary>
    /// 게임이 진행중일떄 1위까지의랭킹 진행도를 표현
    /// </summary>
    public class RankProgress : MonoBehaviour
    {
        private const float startX = -280;
        private const float endX = 140f;
        /// <summary>
        /// totalX is endX minus startX, so a progress of 1 puts the marker exactly at endX.
        /// </summary>
        private const float totalX = 420;

        public Image[] imgProfiles;
        public Image imgProgress;
        public GameObject objUser;

        private GameData game;
        private int[] miScores;
        private float mfProgress;
        private int miFullScore;
        private int miTarget;
        private int miTargetIndex;
        private int miStartScore;

        private int MAX_RANK = 10;

        private bool mbStart = false;

        public void SetInfo(GameData _game, int[] scores)
        {
            game = _game;
            miScores = scores;
            MAX_RANK = miScores.Length;
            miTargetIndex = 0;
            // miTarget is the gap from the current score to the first target, and miStartScore
            // marks where this segment began.
            miTarget = miScores[miTargetIndex] - game.Score;
            miStartScore = game.Score;

            mfProgress = 0f;
            mbStart = true;
        }

        /// <summary>
        /// 레벨별 랭킹을 저장해둔다. 
        /// </summary>
        void MakeScores()
        {
            if(!MyGoogle.Instance.CompleteAuth())
            {
                // Without auth, the local best for the current level becomes the only target.
                int localScore = DataManager.LevelScores[DataManager.miCurrentLevel];
                MAX_RANK = 1;
                miScores = new int[MAX_RANK];
                miScores[0] = localScore;
                return;
            }

            List<S_Rank> ranks = MyGoogle.Instance.rankTop;
            int miRankCount = ranks.Count;

            if (miRankCount <= 0)
            {
                int localScore = DataManager.LevelScores[DataManager.miCurrentLevel];
                MAX_RANK = 1;
                miScores = new int[MAX_RANK];
                miScores[0] = localScore;
                return;
            }

            // Both branches keep at most five scores, taken from the front of the top-rank list.
            if (miRankCount >= 5)
            {
                MAX_RANK = 5;
                miScores = new int[MAX_RANK];

                for (int i = 0; i < MAX_RANK; i++)
                {
                    miScores[i] = int.Parse(ranks[i].score);
                }
                // Reversing turns the top-ranked list into ascending order; for example, 900, 700,
                // 500 becomes 500, 700, 900, so the last target is first place.
                Array.Reverse(miScores);
            }
            else
            {
                MAX_RANK = miRankCount;
                miScores = new int[MAX_RANK];

                for (int i = 0; i < MAX_RANK; i++)
                {
                    miScores[i] = int.Parse(ranks[i].score);
                }
                Array.Reverse(miScores);
            }
        }

        /// <summary>
        /// FixedUpdate 매 FixedUpdate 타임스텝마다 Score와 비교해서 현재 프로그래스
        /// </summary>
        private void UpdateProgress()
        {
            if (game.Score - miStartScore >= miTarget)
            {
                miTargetIndex++;
                // Past the last target, the bar is pinned full and the marker sits at endX, while
                // miTargetIndex stays on the last score.
                if (miTargetIndex > MAX_RANK - 1)
                {
                    miTargetIndex = MAX_RANK - 1;
                    mfProgress = 1f;
                    imgProgress.fillAmount = mfProgress;
                    objUser.transform.localPosition = new Vector3(endX, 0f, 0f);
                    return;
                }
                // The new gap is measured from the current score; for example, at 520 with a next
                // target of 700, the segment spans 180 points.
                miTarget = miScores[miTargetIndex] - game.Score;
                miStartScore = game.Score;
            }

            if (game.Score <= 0)
            {
                mfProgress = 0f;
            }
            else
            {
                // For a segment that started at 520 with a gap of 180, a score of 610 gives 0.5,
                // which places the marker at -280 + 210 = -70.
                mfProgress = (float)(game.Score - miStartScore) / (float)miTarget;
            }
            imgProgress.fillAmount = mfProgress;
            float amount = startX + totalX * mfProgress;
            objUser.transform.localPosition = new Vector3(amount, 0f, 0f);
        }

        void FixedUpdate()
        {
            // Nothing runs until SetInfo has supplied the game and the scores.
            if (!mbStart) return;
            UpdateProgress();

        }
    }
}
