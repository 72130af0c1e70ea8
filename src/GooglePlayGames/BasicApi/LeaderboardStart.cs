namespace GooglePlayGames.BasicApi
{
    /// <summary>
    ///  Enum representing how an operation on a leaderboard (such as loading or viewing it)
    ///  should be scoped.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        ///  An operation that begins with the scores at the top of the leaderboard.
        /// </summary>
        TopScores = 1,

        /// <summary>
        ///  An operation that begins on/around the player's score.
        /// </summary>
        /// <remarks>
        ///  Some implementations may return additional scores above and
        ///  below the player.
        /// </remarks>
        PlayerCentered = 2
    }
}
