namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Enumeration of possible response statuses for various operations in the
    /// Game Services API. Typically, when one of these operations completes, a callback function
    /// is invoked, and it is given a Status value as a parameter, which indicates whether
    /// the operation succeeded or failed. Non-zero statuses indicate error conditions.
    /// </summary>
    public enum ResponseStatus
    {
        /// <summary>
        /// Indicates success.
        /// </summary>
        Success = 1,

        /// <summary>
        /// Indicates success, but the data was stale.
        /// </summary>
        SuccessWithStale = 2,

        /// <summary>
        /// Indicates that the license check failed.
        /// </summary>
        LicenseCheckFailed = -1,

        /// <summary>
        /// Indicates an internal error.
        /// </summary>
        InternalError = -2,

        /// <summary>
        /// Indicates you are not properly authenticated.
        /// </summary>
        NotAuthorized = -3,

        /// <summary>
        /// Indicates that a newer version of the client is required.
        /// </summary>
        VersionUpdateRequired = -4,

        /// <summary>
        /// Indicates that the operation timed out.
        /// </summary>
        Timeout = -5
    }
}
