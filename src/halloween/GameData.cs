/*
 * Holds a running score and turns each pop or drop of bubbles into points. CalcScore adds to
 * miScore and returns a per-bubble value.
 */
using UnityEngine;

namespace halloween
{
    public class GameData
    {
        public const int POINT_PER_PANG = 10;
        public const int POINT_PER_DROP = 10;

        int miScore;

        public GameData()
        {
            miScore = 0;
        }

        public int Score
        {
            get
            {
                return miScore;
            }
        }

        public int CalcScore(int _count, bool _drop)
        {
            int score = 0;
            int addScore = 0;
            int bonusScore = 0;
            float bonusPercentage = 0f;

            if (_drop)
            {
                // Drops score the count squared times 10; for example, 4 dropped adds 160. The
                // method returns POINT_PER_DROP regardless of the count.
                score = _count * _count * 10;
                miScore += score;
                return POINT_PER_DROP;
            }

            addScore = _count * 10;

            if (_count > 3 && _count < 8)
            {
                bonusScore = 50 * (int)Mathf.Pow(2, _count - 4);
            }
            else if (_count >= 8)
            {
                bonusScore = 600 + (_count - 8) * 200;
            }
            else
            {
                bonusScore = 0;
            }

            // For 5 bubbles, the 50 base times 1.4 plus a bonus of 100 gives 170 added, and 170 /
            // 5 = 34 is returned. For 8 bubbles, 80 × 2.0 + 600 = 760.
            bonusPercentage = 1f + (_count - 3) * 0.2f;

            score = (int)(addScore * bonusPercentage) + bonusScore;
            miScore += score;

            return score / _count;
        }
    }
}
