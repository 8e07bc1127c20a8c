namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Unknown is -1, so an unset value (0) reads as SD.
    /// </summary>
    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD = 0,
        HD = 1,
        XHD = 2,
        FullHD = 3
    }
}
