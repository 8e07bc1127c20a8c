namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Starts at 1; TopScores is 1, PlayerCentered is 2, and 0 names no member.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Fetch scores starting with the top scores. There may not be any scores nearby the 
        /// player since all scores may be much higher.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Fetch scores starting with the player at the center of possibly returned results.
        /// </summary>
        PlayerCentered
    }
}
