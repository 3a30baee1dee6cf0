using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Callback to handle received invitations.
    /// </summary>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
