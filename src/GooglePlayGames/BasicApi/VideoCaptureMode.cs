namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Unknown is -1, so an unset value (0) reads as File.
    /// </summary>
    public enum VideoCaptureMode
    {
        Unknown = -1,
        File = 0,
        Stream = 1
    }
}
