namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// TimeSpan quanitifer for leaderboard queries. Specifies if the results
    /// should be restricted to a range or all-time.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Restrict the results to only those collected daily.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Restrict the results to only those collected within the last week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Import results from all-time, regardless of date.
        /// </summary>
        AllTime = 3
    }
}
