namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard collections restrict an operation on a leaderboard (such as loading or
    /// showing the UI) to a sub-collection of the leaderboard, such as all players or
    /// just the player's social circles.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The collection of public leaderboard data.
        /// </summary>
        Public = 1,

        /// <summary>
        /// The collection of social leaderboard data among the player's connected friends.
        /// </summary>
        Social = 2
    }
}
