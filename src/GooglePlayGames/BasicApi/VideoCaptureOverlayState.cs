namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Shown starts at 1; zero names no member, and Unknown is -1.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        Unknown = -1,
        Shown = 1,
        Started,
        Stopped,
        Dismissed
    }
}
