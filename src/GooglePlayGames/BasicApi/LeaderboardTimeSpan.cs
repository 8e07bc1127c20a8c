namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Daily 1, Weekly 2, AllTime 3; an unset value (0) names no member.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly,
        AllTime
    }
}
