namespace GooglePlayGames
{
    /// <summary>
    /// An abstract factory pattern class for clients.
    /// </summary>
    internal interface IClientImpl
    {
        /// <summary>
        /// Create the platform-specific configuration structure. Must be called
        /// by a platform-specific implementation of ClientImpl.
        /// </summary>
        /// <returns>The platform configuration.</returns>
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        /// <summary>
        /// Creates a token client. Invoked by PlayGamesClientFactory to create
        /// the appropriate token client implementation.
        /// </summary>
        TokenClient CreateTokenClient();
    }
}
