namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Values are explicit; an unset value (0) names no member.
    /// </summary>
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2,
    }
}
