namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;

    /// <summary>
    /// This is a callback delegate for receiving invitations. It is only called
    /// when the game is running. If the game is NOT RUNNING and the user accepts
    /// an invitation notification from the Android notification area, then your
    /// main Activity (the one that is configured to receive the VIEW intent) will
    /// be started and you can check the invitation in its <code>onCreate()</code>
    /// method.
    /// </summary>
    /// <param name="invitation">The invitation that was received.</param>
    /// <param name="shouldAutoAccept">If true, the invitation should be
    /// automatically accepted: this is because the user has tapped on the notification,
    /// which constitutes acceptance. A card will be shown when this happens. If false,
    /// then do not automatically accept the invitation, but rather show some UI (supplied
    /// by your game) to allow the user to accept or decline it. The SDK does not generate
    /// UI cards in response to the user tapping on invitation notifications in the Android
    /// notification area.</param>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
