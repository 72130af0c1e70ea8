namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Indicates the data source that should be used for retrieving data like
    /// achievements, leaderboards, events, etc. For example, if you have <code>CACHE_OR_NETWORK</code>
    /// as your data source and we have locally-cached data, we will return it
    /// right away instead of going to the network. If we don't have locally-cached
    /// data, we will go to the network and return the fresh data from there.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from the cache or fetch from the network if there's no local data.
        /// </summary>
        /// <remarks>
        /// With this option, hitting the network is required to get
        /// fresh data but a cache hit can provide some data even while offline.
        /// </remarks>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Always fetch from the network.
        /// </summary>
        ReadNetworkOnly = 1
    }
}
