/*
 * Fills the three texts of one leaderboard row from an S_Rank, or empties them so the row shows
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace halloween
{
    /// <summary>
    /// One leaderboard row beside the player on the result popup.
    /// </summary>
    public class Ranker : MonoBehaviour
    {
        public Text txtRank;
        public Text txtName;
        public Text txtScore;

        public void SetRank(S_Rank _rank)
        {
            txtRank.text = _rank.rank.ToString();
            txtName.text = _rank.name;
            // Rank goes through ToString, while score is assigned without conversion.
            txtScore.text = _rank.score;
        }

        /// <summary>
        /// Clears the texts but leaves the row object active.
        /// </summary>
        public void SetBlank()
        {
            txtRank.text = string.Empty;
            txtName.text = string.Empty;
            txtScore.text = string.Empty;
        }
    }
}
