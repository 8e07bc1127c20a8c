namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Native.PInvoke;

    /// <summary>
    /// Platform hooks behind the Play Games client; pointers are native API client handles.
    /// </summary>
    internal interface IClientImpl
    {
        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);

        PlatformConfiguration CreatePlatformConfiguration(
            PlayGamesClientConfiguration clientConfig);
  
        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);
    }
}
