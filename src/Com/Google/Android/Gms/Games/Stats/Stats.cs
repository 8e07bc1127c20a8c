namespace Com.Google.Android.Gms.Games.Stats
{
    using Com.Google.Android.Gms.Common.Api;


    /// <summary>
    /// Result that also carries player stats; its status comes through Result.getStatus.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult
        : Result
    {
        PlayerStats getPlayerStats();
    }


    public interface Stats
    {
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(
            GoogleApiClient param_GoogleApiClient_1,
            bool               param_bool_2
        );
    }


}
