namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Starts at 1, so an unset value (0) names no member.
    /// </summary>
    public enum LeaderboardCollection
    {
        Public = 1,
        Social
    }
}
