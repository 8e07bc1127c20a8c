/*
 * Once Init supplies the GameData, refreshes the score text each frame with group separators; for
 * example, 1234 shows as "1,234".
 */
using UnityEngine;
using UnityEngine.UI;

namespace halloween
{
    public class Score : MonoBehaviour
    {
        public GameData game;

        public Text txtScore;

        bool mbEnabled = false;

        public void Init(GameData _game)
        {
            game = _game;
            mbEnabled = true;
        }

        void ShowScore()
        {
            txtScore.text = string.Format("{0:n0}", game.Score);
        }

        void Update()
        {
            if (!mbEnabled) return;

            ShowScore();
        }
    }

}
