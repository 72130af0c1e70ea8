#if UNITY_ANDROID || UNITY_WP8 || UNITY_IOS
#define USES_PLAY_SERVICES
#endif

namespace GooglePlayGames
{
    using System;

    /// <summary>
    /// Abstract interface for the tokenclient. Tokenclient is used to fetch
    /// information only available after authentication success.
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Gets the logged-in user's email.
        /// </summary>
        /// <returns>The logged-in user's email.</returns>
        string GetEmail();

        /// <summary>
        /// Gets an OAuth 2 access token.
        /// </summary>
        /// <returns>The access token.</returns>
        string GetAccessToken();

        /// <summary>
        /// Get an OAuth 2 authorization token.
        /// </summary>
        /// <returns>The authorization code.</returns>
        /// <param name="serverClientId">Server client identifier.</param>
        string GetAuthorizationCode(string serverClientId);

        /// <summary>
        /// Get an OpenID Connect identity token.
        /// </summary>
        /// <returns>The identifier token.</returns>
        /// <param name="serverClientId">Server client identifier.</param>
        string GetIdToken(string serverClientId);
    }

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
